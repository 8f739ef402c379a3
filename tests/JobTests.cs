/*
 * Runs the game end to end, one test for each thing a player does. Each test first calls
 * Game.Start, which resets the scripts' statics, seeds Random with 1 and loads the scene. It then
 * taps, drags, waits or sends engine messages through Player, and checks the scene, PlayerPrefs
 * and printed output. Waits count in seconds of 60 frames each, since the stub fixes deltaTime at
 * 1/60. The tests share statics, so the assembly runs them one at a time.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the scene and the scripts as the game joins them.</summary>
public class JobTests {
	[Fact]
	public void StartShowsTheModesScreen () {
		Game.Start ();

		string look = Player.Look ();
		// The camera starts at x -20.5, the modes screen; later tests expect x 0 once a round
		// runs, and -20.5 again after going home.
		Assert.StartsWith ("camera -20.5 0\n", look);
		Assert.Contains ("cena_modes/modes_board \"MODES\"\n", look);
		Assert.Contains ("cena_modes/modes_holder/devil\n", look);

		// Reading the bird's height and wing angle before and after 0.1 s (six frames) shows that
		// its idle motion runs on the modes screen.
		Transform bird = Game.Find ("bird").transform, wing = Game.Find ("bird/bird_wing_left").transform;
		float height = bird.localPosition.y, angle = wing.localEulerAngles.z;
		Player.Wait (0.1f);
		Assert.NotEqual (height, bird.localPosition.y);
		Assert.NotEqual (angle, wing.localEulerAngles.z);

		// On the default Android platform the board keeps its white color and shows only the
		// Google Play mark.
		Assert.True (Social.localUser.authenticated);
		Assert.Equal (new Color (1, 1, 1), Game.Find ("gamecenter_board").GetComponent<SpriteRenderer> ().color);
		Assert.False (Game.Shown ("gamecenter_board/gamecenter"));
		Assert.True (Game.Shown ("gamecenter_board/googleplay"));
	}

	[Theory]
	[InlineData ("king", "bestScore", "0", "75", false, false)]
	[InlineData ("lover", "bestScoreLives", "0", "75", true, false)]
	[InlineData ("devil", "bestScoreTiming", "0:00", "1:15", false, true)]
	public void PickingAModeShowsItsHudAndStartsTheRound (string mode, string bestKey, string score, string best, bool hearts, bool bar) {
		Game.Start ();
		// The best is stored before the tap so the HUD reads it; in the timing mode 75 counts as
		// seconds, shown as 75/60 = 1 and 75 % 60 = 15, giving "1:15".
		PlayerPrefs.SetInt (bestKey, 75);

		Game.Tap (mode);
		Assert.Equal (score, Game.Text ("score"));
		Assert.Equal (best, Game.Text ("score_best"));
		// Only the lives mode builds hearts and only the timing mode builds the speed bar; Find
		// gives null for an object that was never made.
		Assert.Equal (hearts, Game.Find ("heart_2") != null);
		Assert.Equal (bar, Game.Find ("speed_outline") != null);

		// After 1.5 s the mode list has shrunk (devil at x scale 0) but the round has not begun;
		// 0.6 s more, 2.1 s in all like Game.Play, brings the camera to x 0 and starts it.
		Player.Wait (1.5f);
		Assert.Equal (0, Game.Find ("devil").transform.localScale.x);
		Assert.False (GameControlScript.gameStarted);

		Player.Wait (0.6f);
		Assert.Equal (0, Camera.main.transform.position.x);
		Assert.True (GameControlScript.gameRunning ());
		// Within 3 s, or 180 frames, at least one mole must sit in the twelve holders.
		Assert.True (Game.Until (() => Game.MolesOut () > 0, 3));
	}

	[Fact]
	public void AClassicRoundScoresTapsAndEndsOnTheScoreScreen () {
		Game.Start ();
		Game.Play ("king");

		// One hit mole scores 1; the music pitch then has to rise above 1 before the round ends.
		Player.Tap (Game.WaitFor ("mole(Clone)"));
		Assert.Equal ("1", Game.Text ("score"));
		Assert.True (Game.Until (() => Camera.main.GetComponent<AudioSource> ().pitch > 1));

		Game.FinishRound ();
		// The score screen sits at camera y -12.5. This mode's best is saved while the lives best
		// stays 0, so bests are kept per mode.
		Assert.Equal (-12.5f, Camera.main.transform.position.y);
		Assert.Equal ("1", Game.Text ("final_score"));
		Assert.Equal ("1", Game.Text ("score_best"));
		Assert.Equal (1, PlayerPrefs.GetInt ("bestScore"));
		Assert.Equal (0, PlayerPrefs.GetInt ("bestScoreLives"));
	}

	[Fact]
	public void ALivesRoundLosesAHeartAnEscapeAndEndsWithNone () {
		Game.Start ();
		Game.Play ("lover");

		// The first escape takes hearts from 3 to 2; one more frame lets the HUD hide heart_2,
		// play the lose_life clip and set the music pitch to 1.1.
		Assert.True (Game.Until (() => GameControlScript.hearts () == 2));
		Player.Step ();
		Assert.False (Game.Shown ("heart_2"));
		Assert.True (Game.Shown ("heart_1"));
		AudioSource sound = Game.Find ("GameControl").GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying);
		Assert.Equal ("lose_life", sound.clip.name);
		Assert.Equal (1.1f, Camera.main.GetComponent<AudioSource> ().pitch, 3);

		// The broken heart appears in the hole the mole left, and a lover comes out of that same
		// hole within 1 s; the heart is gone within 2 s.
		GameObject heart = Game.Find ("heart_broken(Clone)");
		Assert.True (Game.Until (() => Game.Find ("lover(Clone)") != null, 1));
		Assert.Same (heart.transform.parent, Game.Find ("lover(Clone)").transform.parent);
		Assert.True (Game.Until (() => heart == null, 2));

		Game.FinishRound ();
		Assert.Equal (-12.5f, Camera.main.transform.position.y);
	}

	[Fact]
	public void ATimingRoundDrainsTheBarAndScoresTheSecondsLasted () {
		Game.Start ();
		Game.Play ("devil");
		Transform bar = Game.Find ("speed_outline/speed_bar_progress").transform;

		// One frame after a mole is out the bar has drained below full, and a hit refills some of
		// it.
		Game.WaitFor ("mole(Clone)");
		Player.Step ();
		float drained = bar.localScale.x;
		Assert.True (drained < 1);
		Player.Tap (Game.Find ("mole(Clone)"));
		Assert.True (bar.localScale.x > drained);

		Game.FinishRound ();
		int seconds = PlayerPrefs.GetInt ("bestScoreTiming");
		Assert.True (seconds > 0);
		// The final score is the seconds lasted, written as minutes and two-digit seconds, so 75
		// gives "1:15"; the bar ends empty.
		Assert.Equal (seconds / 60 + ":" + (seconds % 60).ToString ("00"), Game.Text ("final_score"));
		Assert.Equal (0, bar.localScale.x);
	}

	[Fact]
	public void ABombExplodesAndCostsAndAKnightNeedsTwoTaps () {
		Game.Start ();
		Game.Play ("king");

		// A hit bomb takes the score from 0 to -1 and leaves a shrunken explosion in the same hole
		// and sorting row, gone within 1 s.
		GameObject bomb = Game.WaitFor ("bomb_mole(Clone)");
		Transform hole = bomb.transform.parent;
		string row = bomb.GetComponent<Renderer> ().sortingLayerName;
		Player.Tap (bomb);
		Assert.Equal ("-1", Game.Text ("score"));
		GameObject explosion = Game.Find ("explosion(Clone)");
		Assert.Same (hole, explosion.transform.parent);
		Assert.Equal (row, explosion.GetComponent<Renderer> ().sortingLayerName);
		Assert.True (explosion.transform.localScale.x < 1);
		Assert.True (Game.Until (() => explosion == null, 1));

		// The first tap on a knight leaves it out and the score unchanged; the second tap scores
		// +1, bringing the score back to 0.
		GameObject knight = Game.WaitFor ("knight_mole(Clone)");
		Player.Tap (knight);
		Assert.Equal ("-1", Game.Text ("score"));
		Assert.True (knight != null);
		Player.Tap (knight);
		Assert.Equal ("0", Game.Text ("score"));
	}

	[Fact]
	public void PauseFreezesTheRoundUntilTappedAgain () {
		Game.Start ();
		Game.Play ("king");
		GameObject mole = Game.WaitFor ("mole(Clone)");

		Game.Tap ("pause");
		Assert.True (GameControlScript.paused);
		Assert.False (Game.Shown ("pause"));
		Assert.True (Game.Shown ("play") && Game.Shown ("home") && Game.Shown ("restart") && Game.Shown ("blackout"));
		// Through 5 s of pause and a tap on a mole, the mole's scale, the number of moles out and
		// the score all stay as they were.
		float scale = mole.transform.localScale.x;
		int moles = Game.MolesOut ();
		Player.Wait (5);
		Player.Tap (mole);
		Assert.Equal (scale, mole.transform.localScale.x);
		Assert.Equal (moles, Game.MolesOut ());
		Assert.Equal ("0", Game.Text ("score"));

		// Tapping pause again resumes the round and hides the overlay; once the round is over, a
		// pause tap no longer pauses.
		Game.Tap ("pause");
		Assert.False (GameControlScript.paused);
		Assert.True (Game.Shown ("pause"));
		Assert.False (Game.Shown ("home"));

		Game.FinishRound ();
		Game.Tap ("pause");
		Assert.False (GameControlScript.paused);
	}

	[Fact]
	public void HomeFromThePauseOverlayStopsTheRoundAndShowsTheModes () {
		Game.Start ();
		Game.Play ("lover");
		// Home is hidden while the game is not paused, so this tap leaves the round going.
		Game.Tap ("home");
		Assert.True (GameControlScript.gameStarted);

		Player.Tap (Game.WaitFor ("mole(Clone)"));
		Game.Tap ("pause");
		// Home from the overlay ends the round: the moles are cleared, the hearts removed and the
		// overlay hidden, and the lives best of 1 is saved.
		Game.Tap ("home");
		Assert.False (GameControlScript.gameStarted);
		Assert.False (GameControlScript.paused);
		Assert.Equal (0, Game.MolesOut ());
		Assert.Equal (1, PlayerPrefs.GetInt ("bestScoreLives"));
		Assert.Null (Game.Find ("heart_0"));
		Assert.False (Game.Shown ("restart") || Game.Shown ("home") || Game.Shown ("blackout"));

		// 3.5 s later the camera is back on the modes screen with the list grown back, and a new
		// mode can be played.
		Player.Wait (3.5f);
		Assert.Equal (-20.5f, Camera.main.transform.position.x);
		Assert.Equal (1, Game.Find ("devil").transform.localScale.x, 3);
		Game.Play ("king");
		Assert.Equal (GameMode.CLASSIC, GameControlScript.gameMode);
		Assert.True (GameControlScript.gameRunning ());
	}

	[Fact]
	public void RestartFromThePauseOverlayStartsTheRoundAfresh () {
		Game.Start ();
		Game.Play ("king");
		Player.Tap (Game.WaitFor ("mole(Clone)"));
		// Restart without the overlay does nothing, so the score stays 1.
		Game.Tap ("restart");
		Assert.Equal (1, GameControlScript.getInstance ().score);

		Game.Tap ("pause");
		// Restart from the overlay unpauses, clears the moles and resets the score to 0 while the
		// saved best of 1 stays; moles come out again within 3 s.
		Game.Tap ("restart");
		Assert.False (GameControlScript.paused);
		Assert.False (Game.Shown ("restart"));
		Assert.Equal (0, Game.MolesOut ());
		Assert.Equal (0, GameControlScript.getInstance ().score);
		Assert.Equal (1, PlayerPrefs.GetInt ("bestScore"));
		Assert.True (Game.Until (() => Game.MolesOut () > 0, 3));
		Assert.Equal ("0", Game.Text ("score"));
	}

	[Fact]
	public void PlayAgainStartsANewRoundOfTheSameMode () {
		Game.Start ();
		Game.Play ("lover");
		Player.Tap (Game.WaitFor ("mole(Clone)"));
		Game.FinishRound ();

		// Within 1.1 s the play-again button brings the camera back to y 0 and starts a new lives
		// round with 3 hearts; score_last shows 1 both during and after this second round.
		Game.Tap ("final_score/big_restart");
		Player.Wait (1.1f);
		Assert.Equal (0, Camera.main.transform.position.y);
		Assert.Equal (GameMode.LIVES, GameControlScript.gameMode);
		Assert.True (GameControlScript.gameRunning ());
		Assert.Equal (3, GameControlScript.hearts ());
		Assert.True (Game.Shown ("heart_2"));
		Assert.True (Game.Until (() => Game.MolesOut () > 0, 3));
		Assert.Equal ("1", Game.Text ("score_last"));

		Game.FinishRound ();
		Assert.Equal ("1", Game.Text ("score_last"));
	}

	[Fact]
	public void ShareSwapsToPlayAgainPausesInGameAndCallsThePageOnWebGL () {
		Game.Start (RuntimePlatform.WebGLPlayer);
		PlayerPrefs.SetInt ("bestScoreLives", 12);
		Game.Play ("lover");

		// On WebGL, share calls the page's shareOnFacebook with the stored lives best of 12, which
		// the stub prints, and pauses the round; the next pause tap resumes it.
		Assert.Contains ("ExternalCall shareOnFacebook(12)\n", Game.Output (() => Game.Tap ("share")));
		Assert.True (GameControlScript.paused);
		Game.Tap ("pause");

		Game.FinishRound ();
		// On the score screen the share button turns into the play-again button after 1 s, not at
		// once.
		Game.Tap ("final_score/share_to_play");
		Assert.NotNull (Game.Find ("final_score/share_to_play"));
		Player.Wait (1);
		Assert.Null (Game.Find ("final_score/share_to_play"));
		Assert.NotNull (Game.Find ("final_score/big_restart"));
	}

	[Fact]
	public void ANewBestIsReportedAndTheModesScoresAreLoadedOnPickingIt () {
		Game.Start ();
		// The first pick of a mode loads its leaderboard, which is empty. After a 1-point round
		// saved on going home, picking the mode again prints one score of 1 under the lover board.
		Assert.Contains ("No scores loaded", Game.Output (() => Game.Play ("lover")));
		Player.Tap (Game.WaitFor ("mole(Clone)"));
		Game.Tap ("pause");
		Game.Tap ("home");
		Player.Wait (3.5f);

		string printed = Game.Output (() => Game.Tap ("lover"));
		Assert.Contains ("Got 1 scores", printed);
		Assert.Contains ("leaderboard: LOVER_LEADERBOARD_ID, score: 1,", printed);

		GameObject board = Game.Find ("gamecenter_board");
		// Sent messages stand in for the press: mouse down dims the board to 0.7 grey, and mouse
		// up restores white and opens the leaderboard.
		board.SendMessage ("OnMouseDown");
		Assert.Equal (new Color (0.7f, 0.7f, 0.7f), board.GetComponent<SpriteRenderer> ().color);
		Assert.Contains ("Social ShowLeaderboardUI\n", Game.Output (() => board.SendMessage ("OnMouseUp")));
		Assert.Equal (new Color (1, 1, 1), board.GetComponent<SpriteRenderer> ().color);
	}

	[Fact]
	public void DraggingTheModesListPagesItAndPicksNoMode () {
		Game.Start ();
		Transform holder = Game.Find ("modes_holder").transform;

		// A 300-pixel drag down pulls the list below -1, and it springs back to 0 within 1 s. A
		// drag up pages it to y 3.5, where king is no longer in the look, and neither drag picks a
		// mode.
		Player.Drag (Game.Find ("lover"), new Vector2 (0, -300));
		Assert.True (holder.localPosition.y < -1);
		Player.Wait (1);
		Assert.Equal (0, holder.localPosition.y, 2);

		Player.Drag (Game.Find ("lover"), new Vector2 (0, 300));
		Player.Wait (1);
		Assert.Equal (3.5f, holder.localPosition.y, 2);
		Assert.Equal (GameMode.NONE, GameControlScript.gameMode);
		Assert.DoesNotContain ("king", Player.Look ());

		Game.Tap ("king");
		Assert.Equal (GameMode.CLASSIC, GameControlScript.gameMode);
	}

	[Fact]
	public void TheTimeIsKeptWhenTheAppLeavesAndReadBackWhenItComesBack () {
		Game.Start ();

		// Going to the background stores the current time under dateString as the text of
		// DateTime.ToBinary.
		Player.Send ("OnApplicationPause", true);
		DateTime kept = DateTime.FromBinary (long.Parse (PlayerPrefs.GetString ("dateString")));
		Assert.True ((DateTime.Now - kept).TotalSeconds < 5);
		Player.Send ("OnApplicationPause", false);

		// Even with all prefs wiped, quitting stores the key again.
		PlayerPrefs.DeleteAll ();
		Player.Send ("OnApplicationQuit");
		Assert.True (PlayerPrefs.HasKey ("dateString"));
	}

	[Fact]
	public void TheHudDrawsOnTopAndMolesOnTheirRows () {
		Game.Start ();
		Renderer blackout = Game.Find ("blackout").GetComponent<Renderer> ();
		// The pause blackout draws on the hud layer at sorting order 99.
		Assert.Equal ("hud", blackout.sortingLayerName);
		Assert.Equal (99, blackout.sortingOrder);

		Game.Play ("lover");
		GameObject mole = Game.WaitFor ("mole(Clone)");
		// Moles, broken hearts and lovers each take the sorting layer of their hole's row.
		Assert.Equal (row (mole), layer (mole));
		GameObject lover = Game.WaitFor ("lover(Clone)");
		GameObject heart = Game.Find ("heart_broken(Clone)");
		Assert.Equal (row (heart), layer (heart));
		Assert.Equal (row (lover), layer (lover));

		Game.FinishRound ();
		// The score screen's texts draw on the hud layer.
		Assert.Equal (1, Game.Find ("final_score").GetComponent<MeshRenderer> ().sortingOrder);
		Assert.Equal ("hud", layer (Game.Find ("final_score")));
		Assert.Equal ("hud", layer (Game.Find ("final_score/big_restart")));
	}

	static string layer (GameObject go) { return go.GetComponent<Renderer> ().sortingLayerName; }
	/// <summary>
	/// Holder names are "mole_holder_" plus an index, so the 12 characters are stripped; there are
	/// four holders to a row, so holder 5 gives 5/4 + 1 = row2.
	/// </summary>
	static string row (GameObject go) { return "row" + (int.Parse (go.transform.parent.gameObject.name.Substring (12)) / 4 + 1); }
}
