// Stand-in of the game's Unity scene and prefabs, which this checkout lacks: the objects that the
// scripts look up, with blank sprites. Three screens: modes at (-20.5, 0), game at (0, 0), score at (0, -12.5).
using UnityEngine;

public static class MainScene {

	static GameObject make (string name, GameObject parent, float x, float y) {
		GameObject go = new GameObject (name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, y, 0);
		return go;
	}

	static GameObject sprite (string name, GameObject parent, float x, float y, bool shown = true) {
		GameObject go = make (name, parent, x, y);
		go.AddComponent<SpriteRenderer> ().enabled = shown;
		return go;
	}

	static GameObject button (string name, GameObject parent, float x, float y, bool shown = true) {
		GameObject go = sprite (name, parent, x, y, shown);
		go.AddComponent<BoxCollider2D> ();
		return go;
	}

	static GameObject text (string name, GameObject parent, float x, float y, string shown) {
		GameObject go = make (name, parent, x, y);
		go.AddComponent<TextMesh> ().text = shown;
		go.AddComponent<MeshRenderer> ();
		return go;
	}

	static void mole (string name, GameObject parent, float x, float y, int gameMode) {
		GameObject go = button (name, parent, x, y);
		go.AddComponent<BaseMoleScript> ();
		go.AddComponent<ButtonScript> ().gameMode = gameMode;
	}

	static GameObject prefab<T> (string name) where T : Component, new () {
		GameObject go = sprite (name, null, 0, 0);
		go.AddComponent<T> ();
		Player.Asset ("Prefabs/" + name, go);
		return go;
	}

	public static void Build () {
		GameObject camera = new GameObject ("Main Camera");
		camera.transform.localPosition = new Vector3 (-20.5f, 0, -10);
		camera.AddComponent<Camera> ().orthographicSize = 6.4f;
		camera.AddComponent<AudioSource> ();
		camera.AddComponent<CameraScript> ();

		make ("GoogleAnalytics", null, 0, 0).AddComponent<GoogleAnalyticsV4> ();

		GameObject modes = make ("cena_modes", null, -20.5f, 0);
		text ("modes_board", modes, 0, 5.5f, "MODES").AddComponent<ModesBoardScript> ();
		GameObject scroll = make ("modes_scroll", modes, 0, 0);
		scroll.AddComponent<BoxCollider2D> ().size = new Vector2 (4, 11);
		ScrollScript scrolling = scroll.AddComponent<ScrollScript> ();
		GameObject holder = make ("modes_holder", modes, 0, 0);
		scrolling.holder = holder;
		scrolling.pagingEnabled = true;
		scrolling.contentSize = new Vector2 (0, 3.5f);
		scrolling.pageSize = new Vector2 (0, 3.5f);
		mole ("king", holder, 0, 3.5f, GameMode.CLASSIC);
		mole ("lover", holder, 0, 0, GameMode.LIVES);
		mole ("devil", holder, 0, -3.5f, GameMode.TIMING);
		GameObject bird = sprite ("bird", modes, -3, 5.5f);
		bird.AddComponent<FloatingBirdScript> ();
		sprite ("bird_wing_right", bird, 0.3f, 0);
		sprite ("bird_wing_left", bird, -0.3f, 0);

		for (int i = 0; i < 12; i++)
			make ("mole_holder_" + i, null, -3 + 2 * (i % 4), 2 - 2 * (i / 4));
		text ("score", null, -2.5f, 5.3f, "0");
		text ("score_best", null, 0, 5.3f, "0");
		text ("score_last", null, 2.5f, 5.3f, "0");
		for (int i = 0; i < 3; i++)
			sprite ("heart_" + i, null, -3.5f + 0.7f * i, 4);
		sprite ("speed_bar_progress", sprite ("speed_outline", null, 0, 4), 0, 0);
		button ("pause", null, 3.6f, 4).AddComponent<PauseScript> ();
		sprite ("play", null, 3.6f, 4, false);
		sprite ("blackout", null, 0, 0, false).AddComponent<SortingScript> ().layerName = "hud";
		button ("home", null, -1.5f, -4.5f, false).AddComponent<HomeButtonScript> ();
		button ("restart", null, 1.5f, -4.5f, false).AddComponent<RestartScript> ();
		button ("share", null, 3.6f, -5.6f).AddComponent<FlowerShareScript> ().bigShare = false;
		sprite ("coins_board", null, 0, -5.6f);

		GameObject placar = make ("cena_placar", null, 0, -12.5f);
		GameObject finalScore = text ("final_score", placar, 0, 2, "0");
		finalScore.AddComponent<FinalScoreScript> ();
		button ("share_to_play", finalScore, 0, -5).AddComponent<FlowerShareScript> ().bigShare = true;
		button ("big_restart", finalScore, 0, -5).AddComponent<BigRestartScript> ();

		GameObject control = make ("GameControl", null, 0, 0);
		control.AddComponent<GameControlScript> ();
		control.AddComponent<AudioSource> ();

		GameObject board = button ("gamecenter_board", null, -17.2f, -5.6f);
		board.AddComponent<GameCenterBoardScript> ();
		sprite ("googleplay", board, -0.3f, 0);
		sprite ("gamecenter", board, 0.3f, 0);

		prefab<MoleScript> ("mole").AddComponent<BoxCollider2D> ();
		prefab<FastMoleScript> ("fast_mole").AddComponent<BoxCollider2D> ();
		prefab<KnightMoleScript> ("knight_mole").AddComponent<BoxCollider2D> ();
		prefab<BombMoleScript> ("bomb_mole").AddComponent<BoxCollider2D> ();
		prefab<BaseMoleScript> ("lover").AddComponent<BoxCollider2D> ();
		prefab<ExplosionScript> ("explosion");
		GameObject heart = sprite ("heart_broken", null, 0, 0);
		heart.AddComponent<HeartBrokenScript> ();
		sprite ("heart_lights_left", heart, -0.3f, 0);
		sprite ("heart_lights_right", heart, 0.3f, 0);
		Player.Asset ("Prefabs/heart_broken", heart);
		Player.Asset ("Sounds/lose_life", new AudioClip ("lose_life"));
	}
}
