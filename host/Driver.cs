// The host's driver: loads a scene and turns commands (click, press, drag, key, wait, look) into frames and input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;

namespace Host {
	/// <summary>
	/// Drives a built scene the way a player would. Load resets the engine, builds the named scene
	/// and steps once. After that, each command resolves a path to an active object, moves the
	/// simulated mouse to that object's screen point, and presses, moves or releases, stepping the
	/// engine after each input. Objects are found by walking the active roots in pre-order, so a
	/// hidden parent hides its whole subtree from every command. Look turns the same walk into
	/// text, which callers read in place of pixels. A missing object is written to Output rather
	/// than thrown.
	/// </summary>
	public class Driver {
		public TextWriter Output = Console.Out;   // where "no active object" reports go
		public IReadOnlyList<string> Log => Engine.Log;

		public static Driver Load(string scene) {
			Engine.Reset();
			switch (scene) {
				case "warsong": WarsongScene.Build(); break;
				case "topeye": TopEyeScene.Build(); break;
				default: throw new ArgumentException("unknown scene: " + scene);
			}
			// Steps once so the freshly built scene has been updated before the first command
			// reads or clicks it.
			Engine.Step();
			return new Driver();
		}

		// Active objects in hierarchy order (pre-order over the roots and children).
		static IEnumerable<GameObject> Walk(GameObject go) {
			// Stops at an inactive object, so nothing under it is yielded even when its own
			// children are active.
			if (go == null || !go.activeSelf) yield break;
			yield return go;
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++)
				foreach (GameObject c in Walk(t.GetChild(i).gameObject)) yield return c;
		}
		/// <summary>
		/// Roots are copied to a list first, so the walk reads the roots as they were when it
		/// began.
		/// </summary>
		static IEnumerable<GameObject> All() => Engine.Roots.ToList().SelectMany(Walk);

		// Does the object's path end with the given "a/b" path?
		static bool Matches(GameObject go, string path) {
			Transform t = go.transform;
			string[] parts = path.Split('/');
			// Compares parts right to left against the object and then its ancestors.
			// "Slot_3/BoxBtn" matches a BoxBtn whose parent is Slot_3, whatever lies above. More
			// parts than ancestors fails on the null parent.
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent) {
				if (t == null || t.gameObject.name != parts[i]) return false;
			}
			return true;
		}

		public GameObject Resolve(string path) {
			if (string.IsNullOrEmpty(path)) return null;
			// Tries three ways, in order. First, a trailing ":n" of plain digits picks the n-th
			// active match (from 0) in walk order, so "BoxBtn:2" is the third visible BoxBtn. Next
			// comes GameObject.Find, kept only if active in the hierarchy. Last is the first
			// active object whose path ends with the given one. A colon at index 0, or a suffix
			// that is not digits, falls through to the last two.
			int colon = path.LastIndexOf(':'), n = 0;
			if (colon > 0 && int.TryParse(path.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n))
				return All().Where(g => Matches(g, path.Substring(0, colon))).Skip(n).FirstOrDefault();
			GameObject go = GameObject.Find(path);
			if (go != null && go.activeInHierarchy) return go;
			return All().FirstOrDefault(g => Matches(g, path.TrimStart('/')));
		}

		GameObject Need(string path) {
			GameObject go = Resolve(path);
			// A miss still steps the engine once before returning null.
			if (go == null) { Output.WriteLine("no active object: " + path); Engine.Step(); }
			return go;
		}

		/// <summary>
		/// Prefers NGUI's current camera, else the first Camera in walk order, and gives null when
		/// neither exists.
		/// </summary>
		static Camera Cam() => UICamera.currentCamera != null ? UICamera.currentCamera
			: All().Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// Screen point of the object's collider centre (its position when it has no BoxCollider).
		public static Vector3 ScreenPoint(GameObject go) {
			BoxCollider box = go.GetComponent<BoxCollider>();
			// A BoxCollider's centre is local, so it goes through TransformPoint; this is the
			// point a click lands on.
			Vector3 world = box != null ? go.transform.TransformPoint(box.center) : go.transform.position;
			return Cam().WorldToScreenPoint(world);
		}

		public bool Click(string path) {
			GameObject go = Need(path);
			if (go == null) return false;
			Engine.SetMousePosition(ScreenPoint(go));
			Engine.MouseDown(0); Engine.Step();
			Engine.MouseUp(0); Engine.Step();
			return true;
		}

		public bool Press(string path) {
			GameObject go = Need(path);
			if (go == null) return false;
			Engine.SetMousePosition(ScreenPoint(go));
			Engine.MouseDown(0); Engine.Step();
			return true;
		}

		public bool Release() { Engine.MouseUp(0); Engine.Step(); return true; }

		public bool Drag(string path, string target) {
			// The target is resolved only when the source was found, so a bad source gives one
			// miss line, not two.
			GameObject from = Need(path), to = from == null ? null : Need(target);
			if (to == null) return false;
			Vector3 a = ScreenPoint(from), b = ScreenPoint(to);
			Engine.SetMousePosition(a);
			Engine.MouseDown(0); Engine.Step(); Engine.Step();
			float dist = Vector3.Distance(new Vector3(a.x, a.y, 0), new Vector3(b.x, b.y, 0));
			// Makes up to four moves, one per 6 screen pixels of 2D distance. At 30 px that is 4
			// moves, at 25, 50, 75 and 100 percent; 10 px gives 1, and 0 px still gives 1 onto the
			// target.
			int steps = Math.Max(1, Math.Min(4, (int)(dist / 6)));
			for (int i = 1; i <= steps; i++) { Engine.SetMousePosition(Vector3.Lerp(a, b, i / (float)steps)); Engine.Step(); }
			return Release();
		}

		public bool Key(string keyName) {
			// Names match KeyCode case-insensitively, so "space" works; only a key-down is sent.
			if (!Enum.TryParse(keyName, true, out KeyCode key)) { Output.WriteLine("unknown key: " + keyName); Engine.Step(); return false; }
			Engine.KeyDown(key); Engine.Step();
			return true;
		}

		public bool Wait(float seconds) { Engine.Run(seconds); return true; }

		// The screen's stand-in: active objects as an indented tree with widget, sprite, skeleton and playing-sound state and screen position.
		public string Look(string path = null) {
			// Steps first so the report reflects one more frame of updates. A missing path returns
			// null after that one step, and Program then writes nothing.
			Engine.Step();
			IEnumerable<GameObject> tops = Engine.Roots.ToList();
			if (path != null) {
				GameObject go = Resolve(path);
				if (go == null) { Output.WriteLine("no active object: " + path); return null; }
				tops = new[] { go };
			}
			var sb = new StringBuilder();
			foreach (GameObject top in tops) Describe(top, 0, sb);
			return sb.ToString();
		}

		static void Describe(GameObject go, int depth, StringBuilder sb) {
			// An inactive object and its whole subtree are left out, as in Walk.
			if (!go.activeSelf) return;
			sb.Append(' ', depth * 2).Append(go.name);
			UILabel label = go.GetComponent<UILabel>();
			UITexture tex = go.GetComponent<UITexture>();
			if (label != null) sb.Append(" \"").Append(label.text).Append('"').Append(label.enabled ? "" : " disabled");
			if (tex != null) {
				sb.Append(" tex=").Append(tex.mainTexture != null ? tex.mainTexture.name : "none");
				// Fill is shown only below 1, with at most two decimals: 0.5 gives fill=0.5, and
				// 0.333 gives fill=0.33.
				if (tex.fillAmount < 1) sb.Append(" fill=").Append(tex.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
				if (!tex.enabled) sb.Append(" disabled");
			}
			SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null) sb.Append(" sprite=").Append(sprite.sprite != null ? sprite.sprite.name : "none").Append(sprite.enabled ? "" : " disabled");
			SkeletonAnimation skel = go.GetComponent<SkeletonAnimation>();
			if (skel != null) {
				sb.Append(" skeleton=").Append(skel.skeletonDataAsset != null ? skel.skeletonDataAsset.name : "none");
				// Only the current animation on track 0 is shown.
				Spine.TrackEntry track = skel.state != null ? skel.state.GetCurrent(0) : null;
				if (track != null) sb.Append(" anim=").Append(track.Animation.Name);
				if (!skel.enabled) sb.Append(" disabled");
			}
			AudioSource audio = go.GetComponent<AudioSource>();
			// A clip is listed only while its source is playing.
			bool playing = audio != null && audio.isPlaying;
			if (playing) sb.Append(" clip=").Append(audio.clip.name).Append(audio.enabled ? "" : " disabled");
			// A position is printed only for objects that show something or take clicks, and only
			// when a camera exists, since ScreenPoint needs one.
			if ((label != null || tex != null || sprite != null || skel != null || playing || go.GetComponent<BoxCollider>() != null) && Cam() != null) {
				Vector3 p = ScreenPoint(go);
				sb.Append(" @").Append(Mathf.RoundToInt(p.x)).Append(',').Append(Mathf.RoundToInt(p.y));
			}
			sb.Append('\n');
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i).gameObject, depth + 1, sb);
		}
	}
}
