// Shared set-up: each test gets its own PlayerPrefs file, a seeded Random and a freshly loaded scene.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class Play : IDisposable
	{
		protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		protected Driver game;

		protected Play()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
			UnityEngine.Random.InitState(7);
			game = null;
		}

		protected Driver Load(string scene)
		{
			game = Driver.Load(scene);
			game.Output = TextWriter.Null;
			return game;
		}

		protected GameObject Go(string path)
		{
			GameObject go = game.Resolve(path);
			Assert.True(go != null, "no active object " + path);
			return go;
		}

		protected string Text(string path) { return Go(path).GetComponent<UILabel>().text; }
		protected bool Logged(string line) { return game.Log.Any(l => l.Contains(line)); }
		protected void NoErrors() { Assert.DoesNotContain(game.Log, l => l.StartsWith("Error")); }

		// Warsong: a new game, past the boss preview, with the first monsters placed.
		protected void NewGame()
		{
			Load("warsong");
			game.Click("StartBtn");
			game.Wait(6);
			Assert.True(WarsongMain.Instance.startGame);
		}

		protected static Transform Npcs { get { return WarsongUI.Instance.fightBGPage.transform.Find("NpcGroup"); } }

		protected static WarsongNPC[] Monsters { get { return Npcs.GetComponentsInChildren<WarsongNPC>(); } }

		protected static WarsongNPC MonsterAt(int pos) { return Monsters.FirstOrDefault(npc => npc.posId == pos); }

		// A path the driver takes to this very object: "NAME:N".
		protected string PathOf(GameObject go)
		{
			for (int n = 0; ; n++)
			{
				GameObject found = game.Resolve(go.name + ":" + n);
				Assert.True(found != null, "not reachable " + go.name);
				if (found == go) return go.name + ":" + n;
			}
		}

		protected static Transform Slot(int i) { return WarsongUI.Instance.boxGroup.GetChild(i); }

		// Opens box i by clicking it, then gives its prop the type asked for (-1 keeps the random one).
		protected GameObject OpenBox(int i, int type = -1)
		{
			game.Click("Slot_" + i + "/BoxBtn");
			GameObject props = Slot(i).GetChild(1).gameObject;
			Assert.True(props.activeSelf);
			if (type >= 0)
			{
				props.GetComponent<UITexture>().mainTexture = WarsongUI.Instance.propsTexs[type];
				props.transform.Find("AttackLabel").GetComponent<UILabel>().text = WarsongPropsManager.Instance.attackValues[type].ToString();
			}
			return props;
		}

		protected static void SetHp(WarsongNPC npc, int hp, int max)
		{
			npc.currHpLabel.text = hp.ToString();
			npc.maxHpLabel.text = " " + max;
		}

		protected static string Hp { get { return WarsongRole.Instance.currHp.text; } }
		protected static int Coins { get { return WarsongUI.Instance.coinCount; } }

		public void Dispose() { File.Delete(prefs); }
	}
}
