// The TopEye scene: the cup game's NGUI pages, cups, coin, labels and buttons, built in code with blank placeholder art.
using UnityEngine;
using static Host.SceneParts;

namespace Host {
	public static class TopEyeScene {
		public static GameObject Build() {
			var root = new GameObject("TopEye Scene");
			root.SetActive(false);
			GameObject ui = UiRoot(root);

			GameObject startPage = Add("StartPage", ui);
			GameObject levelBtn = W("LevelBtn1", startPage, 0, 0, T("LevelBtn1"), 200, 80);

			// Cup slots are at x -120, 0, 120, y -57 (TopEye.cupPos1); cups 100x120, 20 px apart.
			GameObject cupPage = Add("CupPage", ui);
			GameObject levelLabel = L("LevelLabel", cupPage, 0, 260, "1").gameObject;
			GameObject help = L("HelpLabel", cupPage, 0, 200, "请选择硬币所在的杯子", false).gameObject;
			GameObject coin = W("Coin", cupPage, 0, -75, T("coin"));
			var cups = new GameObject[3];
			float[] xs = { 0, 120, -120 };
			for (int i = 0; i < 3; i++) cups[i] = W("Cup" + (i + 1), cupPage, xs[i], -57, T("cup"), 100, 120);
			cupPage.SetActive(false);

			// Shown over the cup page, so its buttons sit below the cups.
			GameObject overPage = Add("GameOverPage", ui);
			GameObject back = W("BackBtn", overPage, -150, -240, T("BackBtn"), 160, 60);
			GameObject restart = W("ReStartBtn", overPage, 150, -240, T("ReStartBtn"), 160, 60);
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
