// The host program: loads a scene, then reads one command a line from standard input and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Host {
	/// <summary>
	/// Reads commands until end of input, splits each line into words, and maps the first word onto
	/// one Driver call. Blank lines and lines starting with # are skipped. A command with the wrong
	/// arguments falls through to "unknown command".
	/// </summary>
	public static class Program {
		public static int Main(string[] args) {
			if (args.Length != 1 || (args[0] != "warsong" && args[0] != "topeye")) {
				Console.Error.WriteLine("usage: dotnet run --project host -- warsong|topeye  (commands on stdin: click PATH, press PATH, release, drag PATH TARGET, key KEY, wait SECONDS, look [PATH])");
				return 2;
			}
			Driver d = Driver.Load(args[0]);
			string line;
			while ((line = Console.ReadLine()) != null) {
				// Words; "double quotes" keep spaces (e.g. "UI Root/Camera").
				var words = new List<string>();
				foreach (Match m in Regex.Matches(line, "\"([^\"]*)\"|(\\S+)")) words.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
				if (words.Count == 0 || words[0].StartsWith("#")) continue;
				// For click, press and look, the argument is the raw rest of the line with
				// surrounding quotes trimmed, so "click UI Root/Camera" keeps its space even
				// without quotes.
				string cmd = words[0], rest = words.Count > 1 ? line.Trim().Substring(cmd.Length).Trim().Trim('"') : null;
				float secs = 0;
				switch (cmd) {
					case "click" when rest != null: d.Click(rest); break;
					case "press" when rest != null: d.Press(rest); break;
					case "release": d.Release(); break;
					case "drag" when words.Count == 3: d.Drag(words[1], words[2]); break;
					case "key" when words.Count == 2: d.Key(words[1]); break;
					// A seconds value that does not parse also ends as unknown command.
					case "wait" when words.Count == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out secs): d.Wait(secs); break;
					case "look": Console.Write(d.Look(rest)); break;
					default: Console.WriteLine("unknown command: " + line.Trim()); break;
				}
			}
			return 0;
		}
	}
}
