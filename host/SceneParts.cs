// Pieces both scenes are built from: objects, blank named textures, widgets, labels, colliders, the NGUI root and UI camera.
using UnityEngine;

namespace Host {
	static class SceneParts {
		internal static GameObject Add(string name, GameObject parent, float x = 0, float y = 0, bool active = true) {
			var go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			go.transform.localScale = Vector3.one;
			if (!active) go.SetActive(false);
			return go;
		}

		internal static Texture2D T(string name) { return new Texture2D(64, 64) { name = name }; }

		internal static BoxCollider Box(GameObject go, float w, float h, float cx = 0, float cy = 0) {
			var b = go.AddComponent<BoxCollider>();
			b.size = new Vector3(w, h, 1);
			b.center = new Vector3(cx, cy, 0);
			return b;
		}

		// A textured widget; with a size it is also clickable (a collider of that size centred on it).
		internal static GameObject W(string name, GameObject parent, float x, float y, Texture tex, float w = 0, float h = 0, bool active = true, bool enabled = true) {
			GameObject go = Add(name, parent, x, y);
			UITexture t = go.AddComponent<UITexture>();
			t.mainTexture = tex;
			t.enabled = enabled;
			if (w > 0) Box(go, w, h);
			if (!active) go.SetActive(false);
			return go;
		}

		internal static UILabel L(string name, GameObject parent, float x, float y, string text, bool active = true) {
			GameObject go = Add(name, parent, x, y);
			UILabel l = go.AddComponent<UILabel>();
			l.text = text;
			if (!active) go.SetActive(false);
			return l;
		}

		// The NGUI root scaled 2/640 (one unit a screen pixel) with the orthographic UI camera at z = -10.
		internal static GameObject UiRoot(GameObject root) {
			GameObject ui = Add("UI Root", root);
			ui.transform.localScale = Vector3.one * (2f / 640f);
			GameObject cam = Add("Camera", ui);
			cam.transform.position = new Vector3(0, 0, -10);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 1;
			cam.AddComponent<UICamera>();
			return ui;
		}
	}
}
