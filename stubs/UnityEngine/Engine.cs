// Stand-in for Unity's engine (UnityEngine): Engine, the frame loop the host and tests drive (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const int ScreenWidth = 960, ScreenHeight = 640;
        const double Eps = 1e-5; // absorbs float drift in accumulated frame times

        public static event Action Ticked;
        public static readonly List<string> Log = new List<string>();

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly HashSet<GameObject> rootSet = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static long serial;
        internal static double time;
        internal static float deltaTime;
        internal static long frame;
        internal static Vector3 mousePosition;
        internal static HashSet<int> buttonsDown = new HashSet<int>(), buttonsUp = new HashSet<int>(), buttonsHeld = new HashSet<int>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<int> nextDown = new HashSet<int>(), nextUp = new HashSet<int>();
        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();

        class Invocation { public MonoBehaviour owner; public string method; public double due; public bool cancelled; }

        public static List<GameObject> Roots { get { return roots.FindAll(r => !r.destroyed); } }

        public static void Reset()
        {
            foreach (var go in HierarchyOrder()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            roots.Clear(); rootSet.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Log.Clear();
            Ticked = null;
            time = 0; deltaTime = 0; frame = 0;
            Application.targetFrameRate = -1;
            mousePosition = Vector3.zero;
            foreach (var s in new[] { buttonsDown, buttonsUp, buttonsHeld, nextDown, nextUp }) s.Clear();
            keysDown.Clear(); nextKeys.Clear();
            PlayerPrefs.Reload();
        }

        public static void SetMousePosition(Vector3 screenPos) { mousePosition = screenPos; }
        public static void MouseDown(int button) { nextDown.Add(button); buttonsHeld.Add(button); }
        public static void MouseUp(int button) { nextUp.Add(button); buttonsHeld.Remove(button); }
        public static void KeyDown(KeyCode key) { nextKeys.Add(key); }

        public static void Run(float seconds)
        {
            double end = time + seconds;
            do Step(); while (time + Eps < end);
        }

        public static void Step()
        {
            // With no positive target rate, every frame advances exactly 1/30 second and deltaTime
            // is always 1/fps. Unity measures the real elapsed time instead.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            deltaTime = 1f / fps;
            time += 1.0 / fps;
            frame++;
            Swap(ref buttonsDown, ref nextDown); Swap(ref buttonsUp, ref nextUp); Swap(ref keysDown, ref nextKeys);

            foreach (var mb in LiveBehaviours())
            {
                if (mb.started || !mb.enabled || !Live(mb)) continue;
                if (!mb.awoken) Wake(mb);
                mb.started = true;
                if (CallLifecycle(mb, "Start") is IEnumerator e && Live(mb)) StartCoroutine(mb, e);
            }
            foreach (var mb in LiveBehaviours())
                if (mb.started && mb.enabled && Live(mb)) CallLifecycle(mb, "Update");

            var due = invokes.FindAll(i => time + Eps >= i.due);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            invokes.RemoveAll(due.Contains);
            foreach (var inv in due)
            {
                if (inv.cancelled || inv.owner.destroyed) continue;
                var m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(() => m.Invoke(inv.owner, null));
            }

            foreach (var co in coroutines.ToArray())
            {
                if (co.owner.destroyed) co.done = true;
                if (!co.done && Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);

            if (Ticked != null) Call(() => Ticked());
            CheckVisibility();

            var ripe = destroys.FindAll(d => time + Eps >= d.Value);
            destroys.RemoveAll(ripe.Contains);
            foreach (var d in ripe) Destroy(d.Key);

            buttonsDown.Clear(); buttonsUp.Clear(); keysDown.Clear();
        }

        static void Swap<T>(ref T a, ref T b) { var t = a; a = b; b = t; }

        // ---- registry ----
        internal static long NextSerial() { return ++serial; }
        internal static void AddRoot(GameObject go)
        {
            if (!rootSet.Add(go)) return;
            int i = roots.Count;
            while (i > 0 && roots[i - 1].serial > go.serial) i--;
            roots.Insert(i, go);
        }
        internal static void RemoveRoot(GameObject go) { if (rootSet.Remove(go)) roots.Remove(go); }
        internal static bool IsRegistered(GameObject go) { return !go.destroyed && rootSet.Contains(go.transform.root.gameObject); }
        static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        // Every registered object, pre-order over the roots (inactive ones too).
        internal static List<GameObject> HierarchyOrder()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) Subtree(r, list, false);
            return list;
        }
        static void Subtree(GameObject go, List<GameObject> list, bool activeOnly)
        {
            if (go.destroyed) return;
            list.Add(go);
            foreach (var c in go.transform.children) if (!activeOnly || c.gameObject.activeSelf) Subtree(c.gameObject, list, activeOnly);
        }
        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> objects)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in objects) foreach (var c in go.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
            return list;
        }
        // Live scripts in creation order (Unity leaves the order unspecified; this one is stable).
        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = Behaviours(HierarchyOrder().FindAll(g => g.activeInHierarchy));
            list.Sort((a, b) => a.order.CompareTo(b.order));
            return list;
        }

        // ---- lifecycle ----
        // go has just become active in hierarchy: Awake (once) for its live subtree, pre-order.
        internal static void Activate(GameObject go)
        {
            if (!IsRegistered(go) || !go.activeInHierarchy) return;
            var objs = new List<GameObject>();
            Subtree(go, objs, true);
            foreach (var mb in Behaviours(objs)) if (Live(mb)) Wake(mb);
        }
        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            // Awake is the only activation callback this engine sends. OnEnable and OnDisable are
            // never called, whereas Unity sends them on activation, deactivation and changes to
            // enabled.
            if (!mb.awoken) { mb.awoken = true; CallLifecycle(mb, "Awake"); }
        }
        // go has just left the active hierarchy: its coroutines (and its live subtree's) stop.
        internal static void Deactivate(GameObject go)
        {
            var objs = new List<GameObject>();
            Subtree(go, objs, true);
            var set = new HashSet<MonoBehaviour>(Behaviours(objs));
            StopCoroutines(c => set.Contains(c.owner));
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj == null) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + Math.Max(0, t)));
        }
        static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead."); return; }
            if (obj is GameObject go)
            {
                var objs = new List<GameObject>();
                Subtree(go, objs, false);
                foreach (var mb in Behaviours(objs)) Finish(mb);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform); else RemoveRoot(go);
                foreach (var g in objs) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb) Finish(mb);
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else obj.destroyed = true;
            StopCoroutines(c => c.owner.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }
        /// <summary>
        /// OnDestroy is sent to every script in the destroyed subtree, even one that was never
        /// awoken. Unity sends it only to objects that have been active.
        /// </summary>
        static void Finish(MonoBehaviour mb) { CallLifecycle(mb, "OnDestroy"); }

        // ---- script calls ----
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
            return methods[key] = found;
        }
        internal static object CallLifecycle(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            object result = null;
            if (m != null) Call(() => result = m.Invoke(mb, null));
            return result;
        }
        internal static void CallMessage(MonoBehaviour mb, string name, object value)
        {
            var one = FindMethod(mb.GetType(), name, 1);
            var m = value != null && one != null ? one : FindMethod(mb.GetType(), name, 0) ?? one;
            if (m != null) Call(() => m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null));
        }
        static void Call(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string stack = (e.StackTrace ?? "").Trim().Split('\n')[0].Trim();
                Debug.LogError(e.GetType().Name + ": " + e.Message + (stack.Length > 0 ? "\n" + stack : ""));
            }
        }

        // ---- coroutines and invokes ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            co.frame = frame;
            bool more = false;
            Call(() => more = co.routine.MoveNext());
            if (!more || co.done) { co.done = true; return; }
            object y = co.routine.Current;
            co.wait = null;
            if (y is WaitForSeconds w) { co.wait = w; co.until = time + w.seconds; }
            else if (y is Coroutine c) co.wait = c;
        }
        static bool Ready(Coroutine co)
        {
            if (co.frame >= frame) return false;
            if (co.wait is WaitForSeconds) return time + Eps >= co.until;
            if (co.wait is Coroutine c) return c.done;
            return true;
        }
        internal static void StopCoroutines(Predicate<Coroutine> which) { foreach (var c in coroutines) if (which(c)) c.done = true; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float t)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = time + Math.Max(0, t) });
        }
        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (var i in invokes) if (i.owner == owner && i.method == method) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        // ---- rendering ----
        static void CheckVisibility()
        {
            var objs = HierarchyOrder();
            var cams = new List<Camera>();
            foreach (var go in objs) foreach (var c in go.components) if (c is Camera cam && cam.enabled && go.activeInHierarchy) cams.Add(cam);
            foreach (var go in objs)
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is Renderer r) || r.destroyed) continue;
                    bool vis = r.enabled && go.activeInHierarchy && cams.Exists(cam => cam.Sees(r.transform.position));
                    if (vis == r.visible) continue;
                    r.visible = vis;
                    if (go.activeInHierarchy) go.SendMessage(vis ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }
    }
}
