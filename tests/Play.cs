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

		public void Dispose() { File.Delete(prefs); }
	}
}
