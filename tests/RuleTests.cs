/*
 * Checks the single rules beneath the jobs: the modes title by LANG, which score service shows on
 * each platform, which leaderboard and value a best goes to, mole lifetimes, and the costs and
 * drain rates in lives and timing rounds. Helpers keep a round alive by tapping every mole except
 * bombs.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests {
	[Theory]
	[InlineData ("es_ES.UTF-8", "MODOS")]
	[InlineData ("pt_BR.UTF-8", "MODOS")]
	[InlineData ("zh_CN.UTF-8", "游戏选择")]
	public void TheModesTitleFollowsTheLanguage (string lang, string title) {
		// The stub reads LANG on each call, so the test sets it before Game.Start and restores it
		// in finally, so that later tests see the process's own value.
		string was = Environment.GetEnvironmentVariable ("LANG");
		Environment.SetEnvironmentVariable ("LANG", lang);
		try {
			Game.Start ();
			Assert.Equal (title, Game.Text ("modes_board"));
		} finally {
			Environment.SetEnvironmentVariable ("LANG", was);
		}
	}

	[Theory]
	[InlineData (RuntimePlatform.IPhonePlayer, "googleplay")]
	[InlineData (RuntimePlatform.LinuxPlayer, null)]
	public void TheBoardShowsOnlyThePlatformsService (RuntimePlatform platform, string hidden) {
		Game.Start (platform);

		// A null hidden name marks a platform, Linux here, that builds no board at all.
		if (hidden == null) {
			Assert.Null (Game.Find ("gamecenter_board"));
		} else {
			Assert.False (Game.Shown ("gamecenter_board/" + hidden));
			Assert.True (Game.Shown ("gamecenter_board/gamecenter"));
		}
	}

	[Theory]
	[InlineData (RuntimePlatform.IPhonePlayer, "devil", "devil", 12)]
	[InlineData (RuntimePlatform.Android, "devil", "DEVIL_LEADERBOARD_ID", 12000)]
	[InlineData (RuntimePlatform.Android, "king", "KING_LEADERBOARD_ID", 12)]
	public void ABestIsReportedUnderItsLeaderboard (RuntimePlatform platform, string mode, string board, long reported) {
		Game.Start (platform);
		// Reports 12 for the mode. On iPhone the board is the mode's own name, on Android it is an
		// id, and the Android devil value arrives as 12000.
		Game.Find ("gamecenter_board").GetComponent<GameCenterBoardScript> ().saveScore (mode, 12);

		IScore[] scores = null;
		Social.LoadScores (board, loaded => scores = loaded);
		Assert.Equal (reported, Assert.Single (scores).value);
	}

	[Fact]
	public void AFastMoleLivesHalfAsLongAsAMoleGivenTheSameSpeed () {
		Game.Start ();
		// Both are made straight from prefabs at speed 1; the fast one is gone within 2 s while
		// the plain one still lives, and the plain one goes within 2 s more.
		GameObject mole = UnityEngine.Object.Instantiate (Resources.Load<GameObject> ("Prefabs/mole"));
		GameObject fast = UnityEngine.Object.Instantiate (Resources.Load<GameObject> ("Prefabs/fast_mole"));
		mole.GetComponent<MoleScript> ().setSpeed (1);
		fast.GetComponent<FastMoleScript> ().setSpeed (1);

		Assert.True (Game.Until (() => fast == null, 2));
		Assert.True (mole != null);
		Assert.True (Game.Until (() => mole == null, 2));
	}

	[Fact]
	public void AHitBombCostsAHeartInLivesAndSomeBarInTiming () {
		Game.Start ();
		Game.Play ("lover");
		GameObject bomb = null;
		// In lives mode a hit bomb costs one heart and leaves a broken heart in its hole.
		Assert.True (Game.Until (() => bombOut (ref bomb)));
		Transform hole = bomb.transform.parent;
		int hearts = GameControlScript.hearts ();
		Player.Tap (bomb);
		Assert.Equal (hearts - 1, GameControlScript.hearts ());
		Assert.Same (hole, Game.Find ("heart_broken(Clone)").transform.parent);

		Game.Start ();
		Game.Play ("devil");
		Transform bar = Game.Find ("speed_outline/speed_bar_progress").transform;
		// In timing mode, with the bar already draining, a hit bomb cuts it by more than 0.03 at
		// once.
		Assert.True (Game.Until (() => bombOut (ref bomb) && bar.localScale.x < 1));
		float before = bar.localScale.x;
		Player.Tap (bomb);
		Assert.True (before - bar.localScale.x > 0.03f);
	}

	[Fact]
	public void TheTimingBarDropsOnAnEscapeAndDrainsFasterAfter30Seconds () {
		Game.Start ();
		Game.Play ("devil");
		Transform bar = Game.Find ("speed_outline/speed_bar_progress").transform;
		float before = 1;
		// Watches frame by frame for a drop above 0.02 within a single frame.
		Assert.True (Game.Until (() => {
			float drop = before - bar.localScale.x;
			before = bar.localScale.x;
			return drop > 0.02f;
		}));

		// Tapping every mole except bombs keeps the round alive until the drain factor passes 1; a
		// frame later the factor is 1.25 and the music pitch 1.1, with the round still running.
		Assert.True (Game.Until (() => {
			tapEveryMoleButBombs ();
			return GameControlScript.getTimingDif () > 1;
		}, 60));
		Player.Step ();
		Assert.True (GameControlScript.gameRunning ());
		Assert.Equal (1.25f, GameControlScript.getTimingDif ());
		Assert.Equal (1.1f, Camera.main.GetComponent<AudioSource> ().pitch, 3);
	}

	// Keeps the round going by tapping the other moles until a bomb is out.
	static bool bombOut (ref GameObject bomb) {
		bomb = Game.Find ("bomb_mole(Clone)");
		// A bomb counts only once its x scale is above zero.
		if (bomb != null && bomb.transform.localScale.x > 0)
			return true;

		tapEveryMoleButBombs ();
		return false;
	}

	static void tapEveryMoleButBombs () {
		// Taps, in all 12 holders, every child whose name holds "mole", that is not a bomb and
		// that has grown; lovers have no "mole" in their name and are skipped.
		for (int i = 0; i < 12; i++)
			foreach (Transform child in Game.Find ("mole_holder_" + i).transform)
				if (child != null && child.gameObject.name.Contains ("mole") && !child.gameObject.name.StartsWith ("bomb") && child.localScale.x > 0)
					Player.Tap (child.gameObject);
	}
}
