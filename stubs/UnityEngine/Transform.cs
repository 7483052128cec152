// Stand-in for Unity's engine (UnityEngine): Transform (hierarchy and local/world TRS).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        /// <summary>
        /// Enumerates a copy of the child list, so reparenting children during a foreach still
        /// visits every original child, unlike Unity's enumerator, which reads the live list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (var a = p; a != null; a = a.parentT) if (a == this) return; // no cycles
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 wp = position, ls = lossyScale; Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this); else Engine.RemoveRoot(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this); else Engine.AddRoot(gameObject);
            if (worldPositionStays)
            {
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ls.x, ps.x), Div(ls.y, ps.y), Div(ls.z, ps.z));
                rotation = wr;
                position = wp;
            }
            bool nowActive = gameObject.activeInHierarchy && Engine.IsRegistered(gameObject);
            if (!wasActive && nowActive) Engine.Activate(gameObject);
            else if (wasActive && !nowActive) Engine.Deactivate(gameObject);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? inParent : parentT.TransformPoint(inParent);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 inParent = parentT == null ? w : parentT.InverseTransformPoint(w);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        // Direct children by name (inactive ones too); "a/b" descends one level per segment.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
    }
}
