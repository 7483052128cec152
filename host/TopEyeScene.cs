// The TopEye scene: the cup game's NGUI pages, cups, coin, labels and buttons, built in code with blank placeholder art.
using UnityEngine;

namespace Host {
	public static class TopEyeScene {
		static GameObject Add(string name, GameObject parent, float x = 0, float y = 0) {
			var go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = new Vector3(x, y, 0);
			go.transform.localScale = Vector3.one;
			return go;
		}

		// A textured widget; with a size it is also a button (BoxCollider of that size centred on it).
		static GameObject Widget(string name, GameObject parent, float x, float y, string tex, float w = 0, float h = 0) {
			GameObject go = Add(name, parent, x, y);
			go.AddComponent<UITexture>().mainTexture = new Texture2D(64, 64) { name = tex };
			if (w > 0) go.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
			return go;
		}

		static GameObject Label(string name, GameObject parent, float x, float y, string text) {
			GameObject go = Add(name, parent, x, y);
			go.AddComponent<UILabel>().text = text;
			return go;
		}

		public static GameObject Build() {
			var root = new GameObject("TopEye Scene");
			root.SetActive(false);
			GameObject ui = Add("UI Root", root);
			ui.transform.localScale = Vector3.one * (2f / 640f);

			GameObject cam = Add("Camera", ui);
			cam.transform.position = new Vector3(0, 0, -10);
			Camera c = cam.AddComponent<Camera>();
			c.orthographic = true;
			c.orthographicSize = 1;
			cam.AddComponent<UICamera>();

			GameObject startPage = Add("StartPage", ui);
			GameObject levelBtn = Widget("LevelBtn1", startPage, 0, 0, "LevelBtn1", 200, 80);

			// Cup slots are at x -120, 0, 120, y -57 (TopEye.cupPos1); cups 100x120, 20 px apart.
			GameObject cupPage = Add("CupPage", ui);
			GameObject levelLabel = Label("LevelLabel", cupPage, 0, 260, "1");
			GameObject help = Label("HelpLabel", cupPage, 0, 200, "请选择硬币所在的杯子");
			help.SetActive(false);
			GameObject coin = Widget("Coin", cupPage, 0, -75, "coin");
			var cups = new GameObject[3];
			float[] xs = { 0, 120, -120 };
			for (int i = 0; i < 3; i++) cups[i] = Widget("Cup" + (i + 1), cupPage, xs[i], -57, "cup", 100, 120);
			cupPage.SetActive(false);

			// Shown over the cup page, so its buttons sit below the cups.
			GameObject overPage = Add("GameOverPage", ui);
			GameObject back = Widget("BackBtn", overPage, -150, -240, "BackBtn", 160, 60);
			GameObject restart = Widget("ReStartBtn", overPage, 150, -240, "ReStartBtn", 160, 60);
			overPage.SetActive(false);

			GameObject game = Add("TopEye", ui);
			TopEye topEye = game.AddComponent<TopEye>();
			topEye.cups = cups;
			topEye.coin = coin;
			TopEyeUI pages = game.AddComponent<TopEyeUI>();
			pages.startPage = startPage;
			pages.cupPage = cupPage;
			pages.gameOverPage = overPage;
			pages.HelpLabel = help;
			pages.levelLabel = levelLabel;
			game.AddComponent<TopEyeOnClick>().btns = new[] { levelBtn, cups[0], cups[1], cups[2], back, restart };

			root.SetActive(true);
			return root;
		}
	}
}
