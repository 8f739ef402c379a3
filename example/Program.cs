// The start: plays the engine's part. It loads the scene stand-in, then reads commands from standard input,
// one a line: tap NAME, drag NAME DX DY, wait SECONDS, look, background, foreground.
using System;
using System.Globalization;
using UnityEngine;

static class Program {
	static void Main (string[] args) {
		if (args.Length > 0)
			Application.platform = Enum.Parse<RuntimePlatform> (args[0]);

		Player.Load (MainScene.Build);
		Player.Step ();

		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			GameObject target = words.Length > 1 ? GameObject.Find (words[1]) : null;

			if ((command == "tap" || command == "drag") && target == null)
				Console.WriteLine ("no active object " + (words.Length > 1 ? words[1] : ""));
			else if (command == "tap")
				Player.Tap (target);
			else if (command == "drag" && words.Length == 4)
				Player.Drag (target, new Vector2 (number (words[2]), number (words[3])));
			else if (command == "wait" && words.Length == 2)
				Player.Wait (number (words[1]));
			else if (command == "look")
				Console.Write (Player.Look ());
			else if (command == "background" || command == "foreground")
				Player.Send ("OnApplicationPause", command == "background");
			else
				Console.WriteLine ("unknown command " + line);
		}

		Player.Send ("OnApplicationQuit");
	}

	static float number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}
}
