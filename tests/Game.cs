using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Drives the game as the engine and a player would.</summary>
static class Game {
	/// <summary>A fresh run of the app: the scripts' statics as a new run has them, the scene loaded and started.</summary>
	public static void Start (RuntimePlatform platform = RuntimePlatform.Android) {
		GameControlScript.gameStarted = false;
		GameControlScript.paused = false;
		GameControlScript.gameMode = GameMode.NONE;
		ButtonScript.blockButtonAction = false;
		Application.platform = platform;
		UnityEngine.Random.InitState (1);
		Player.Load (MainScene.Build);
		Player.Step ();
	}

	public static GameObject Find (string name) { return GameObject.Find (name); }
	public static void Tap (string name) { Player.Tap (Find (name)); }
	public static string Text (string name) { return Find (name).GetComponent<TextMesh> ().text; }
	public static bool Shown (string name) { return Find (name).GetComponent<Renderer> ().enabled; }

	/// <summary>Picks the mode and waits for the camera to reach the game and the round to start.</summary>
	public static void Play (string mode) {
		Tap (mode);
		Player.Wait (2.1f);
	}

	/// <summary>Steps until done holds, for at most the given seconds; tells whether it came.</summary>
	public static bool Until (Func<bool> done, float seconds = 120) {
		for (int frame = 0; frame < seconds * 60; frame++) {
			if (done ()) return true;
			Player.Step ();
		}
		return done ();
	}

	/// <summary>Steps until an object of that name is out, and gives it.</summary>
	public static GameObject WaitFor (string name) {
		Assert.True (Until (() => Find (name) != null));
		return Find (name);
	}

	/// <summary>Plays on until the round is over and the camera is on the score screen.</summary>
	public static void FinishRound () {
		Assert.True (Until (() => !GameControlScript.gameRunning (), 600));
		Player.Wait (3.1f);
	}

	public static int MolesOut () {
		int count = 0;
		for (int i = 0; i < 12; i++) count += Find ("mole_holder_" + i).transform.childCount;
		return count;
	}

	public static string Output (Action act) {
		TextWriter was = Console.Out;
		StringWriter printed = new StringWriter ();
		Console.SetOut (printed);
		try {
			act ();
		} finally {
			Console.SetOut (was);
		}
		return printed.ToString ();
	}
}
