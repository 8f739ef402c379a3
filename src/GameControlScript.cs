/*
 * Runs the mole game. Start caches scene objects by name and resets round state. While gameStarted
 * is set and paused is clear, Update spawns a mole into a random empty holder of the twelve every
 * _speed*2 seconds. The static gameMode decides when gameRunning turns false: after 100 counted
 * moles, at zero hearts, or when the timing bar empties. The score screen then runs once, and a
 * camera tween calls updateFinalScore and then resetScore. Mole and button scripts reach the
 * single instance through static methods such as gainPoint, loseHeart, raiseBar and stop.
 */
using UnityEngine;
using System;

public class GameControlScript : MonoBehaviour {
	/// <summary>
	/// Holds one of the GameMode constants, set through setGameMode and read by the mode-dependent
	/// branches here.
	/// </summary>
	public  static
	int   gameMode;

	/// <summary>
	/// Seconds since the last spawn; Update adds Time.deltaTime and a spawn sets it back to 0.
	/// </summary>
	private float _time;
	/// <summary>
	/// Spawn-interval factor: a mole is due once _time exceeds _speed*2, so 1 means two seconds;
	/// checkSpeed lowers it, and each new mole's setSpeed value grows as it shrinks.
	/// </summary>
	private float _speed;
	private float _acel;
	/// <summary>
	/// Counts knight and plain moles only, through increaseSpeed; bombs count in _bombsCreated and
	/// fast moles in neither. Classic rounds end at 100, and the timing bar starts once this is
	/// above 0.
	/// </summary>
	private int   _molesCreated;
	private int   _bombsCreated;
	private int   _gamesPlayed;
	/// <summary>
	/// Set once a round has ended so the end-of-round branch in Update runs a single time; reset
	/// clears it.
	/// </summary>
	private bool _showingScore;

	private static bool _shared;

	/// <summary>
	/// Spawning and timing run only while this is true; startGame sets it and stop clears it.
	/// </summary>
	public static bool gameStarted;

	public int   score;
	private int  _lastScore;
	private int  _bestScore;

	private GameObject _scoreObject;
	private GameObject _bestScoreObject;
	private GameObject _lastScoreObject;
	private GameObject _finalScoreObject;

	/// <summary>
	/// Set in Start; the static methods reach scene state through it, so Start must have run before
	/// they are called.
	/// </summary>
	private static GameControlScript _instance;

	/// <summary>
	/// Set by PauseScript and HomeButtonScript; while true, Update returns before any timing or
	/// spawning.
	/// </summary>
	public static bool paused;

	private GameObject _restartButton;
	private GameObject _shareButton;

	private GameObject _cenaPlacar;
	private GameObject _cenaModes;

	private GameObject _heart_0;
	private GameObject _heart_1;
	private GameObject _heart_2;

	private GameObject _gameCenterBoard;
	private int   _hearts;

	/// <summary>
	/// Seconds elapsed in a timing round, shown as m:ss and used as that mode's score.
	/// </summary>
	private float _barTime;
	/// <summary>
	/// Width of the timing bar, kept between 0 and 1; a timing round ends when it reaches 0.
	/// </summary>
	private float _barScale;
	/// <summary>
	/// Bar drain per frame before the getTimingDif multiplier; lowerBar and raiseBar move the bar
	/// by 30 times this amount.
	/// </summary>
	private float _barScaleSpeed;

	private GameObject _barProgress;


	public GoogleAnalyticsV4 googleAnalytics;

	private DateTime currentDate;
	private DateTime oldDate;

	private GameObject _coinsBoard;


// Use this for initialization
	void Start () {
		loadSavedStatus();
		Input.multiTouchEnabled = true;

		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();

		// GameObject.Find only returns active objects, so these boards are looked up before being
		// hidden and the references are kept for later.
		_coinsBoard = GameObject.Find("coins_board");
		_coinsBoard.SetActive(false);

		_heart_0 = GameObject.Find("heart_0");
		_heart_1 = GameObject.Find("heart_1");
		_heart_2 = GameObject.Find("heart_2");

		_gameCenterBoard = GameObject.Find("gamecenter_board");

		_barProgress = GameObject.Find("speed_outline/speed_bar_progress");

		_scoreObject = GameObject.Find("score");
		_bestScoreObject = GameObject.Find("score_best");
		_lastScoreObject = GameObject.Find("score_last");
		_finalScoreObject = GameObject.Find("final_score");

		_shareButton  = GameObject.Find("final_score/share_to_play").gameObject;
		_restartButton = GameObject.Find("final_score/big_restart").gameObject;

		_cenaPlacar = GameObject.Find("cena_placar");
		_cenaPlacar.SetActive(false);

		_cenaModes = GameObject.Find("cena_modes");

		_shared = false;

		_gamesPlayed = 0;

		_instance = this;

		Application.targetFrameRate = 60;

		// Puts round state at its starting values; gameStarted stays false until startGame.
		reset();
	}



	private void loadBestScore(){
		// Reads the stored best for the current mode; PlayerPrefs.GetInt yields 0 for a key never
		// saved. The timing best is whole seconds, shown as m:ss.
		switch (gameMode) {
			case GameMode.LIVES:
				_bestScore = PlayerPrefs.GetInt ("bestScoreLives");
				_bestScoreObject.GetComponent<TextMesh> ().text = _bestScore.ToString ();

				if (_gameCenterBoard != null)
					_gameCenterBoard.GetComponent<GameCenterBoardScript> ().checkScore ("lover", _bestScore);
				
				break;
			case GameMode.TIMING: {
				_bestScore = PlayerPrefs.GetInt("bestScoreTiming");
				_bestScoreObject.GetComponent<TextMesh>().text = getStringFromTime(_bestScore);

				if (_gameCenterBoard != null)
					_gameCenterBoard.GetComponent<GameCenterBoardScript>().checkScore("devil", _bestScore);
              	break;
			}
			default:
				_bestScore = PlayerPrefs.GetInt("bestScore");
				_bestScoreObject.GetComponent<TextMesh>().text = _bestScore.ToString();

				if (_gameCenterBoard != null)
					_gameCenterBoard.GetComponent<GameCenterBoardScript>().checkScore("king", _bestScore);

				break;
		}

		_bestScoreObject.GetComponent<TextMesh>().fontSize = gameMode == GameMode.TIMING ? 60 : 100;
	}

	/// <summary>
	/// Stores _bestScore under the current mode's key, passes it to the board under the same mode
	/// name and refreshes the label; resetScore is its only caller, and only on a new best.
	/// </summary>
	private void saveBestScore(){
		switch (gameMode) {
			case GameMode.LIVES:
				PlayerPrefs.SetInt ("bestScoreLives", _bestScore);
				_gameCenterBoard.GetComponent<GameCenterBoardScript>().saveScore("lover", _bestScore);

				_bestScoreObject.GetComponent<TextMesh> ().text = _bestScore.ToString ();
				break;
			case GameMode.TIMING:
				PlayerPrefs.SetInt("bestScoreTiming", _bestScore);
				_gameCenterBoard.GetComponent<GameCenterBoardScript>().saveScore("devil", _bestScore);

				_bestScoreObject.GetComponent<TextMesh>().text = getStringFromTime(_bestScore);
				break;
			default:
				PlayerPrefs.SetInt("bestScore", _bestScore);
				_gameCenterBoard.GetComponent<GameCenterBoardScript>().saveScore("king", _bestScore);

				_bestScoreObject.GetComponent<TextMesh>().text = _bestScore.ToString();
				break;
		}
	}

	/// <summary>
	/// Formats seconds as minutes:seconds with the seconds padded to two digits; for example 65
	/// gives 1:05 and 600 gives 10:00.
	/// </summary>
	private string getStringFromTime(float time){
		float seconds = Mathf.Floor(time)%60;
		float minutes = Mathf.Floor(time/60);

		string s = seconds < 10 ? "0"+seconds.ToString() : seconds.ToString();

		return minutes + ":" + s;
	}

	public int getInstanceBestScore(){ return _bestScore; }

	/// <summary>
	/// Reached through iTween's oncomplete from BigRestartScript and GameMode when their camera pan
	/// ends; it hides the score and mode scenes and frees unused assets, then resets round state
	/// before setting gameStarted.
	/// </summary>
	public void startGame(){
		_coinsBoard.SetActive (false);
		loseCoin ();

		googleAnalytics.LogScreen("game");
		
		_cenaPlacar.SetActive(false);
		_cenaModes.SetActive(false);

		Resources.UnloadUnusedAssets();
		reset();
		gameStarted = true;
	}

	/// <summary>
	/// Restores hearts, the bar, the spawn interval and the counters; score and _bestScore are left
	/// to resetScore.
	/// </summary>
	private void reset(){
		_barTime = 0;
		_barScale = 1;
		_barScaleSpeed = 0.001f;

		_heart_0.GetComponent<Renderer>().enabled = true;
		_heart_1.GetComponent<Renderer>().enabled = true;
		_heart_2.GetComponent<Renderer>().enabled = true;

		_hearts = 3;
		_showingScore = false;
		_acel = 0.03f;
		_time = 0;
		_speed = 1;
		_molesCreated = 0;
		_bombsCreated = 0;
	}

	private void resetScore(){
		_lastScoreObject.GetComponent<TextMesh>().text = _lastScore.ToString();

		if (gameMode == GameMode.TIMING) {
			_scoreObject.GetComponent<TextMesh>().text = "0:00";
			_scoreObject.GetComponent<TextMesh>().fontSize = 60;

			// In timing mode the round's score is the whole seconds survived; _barTime 75.4 gives
			// 75, shown as 1:15.
			score = (int)Mathf.Floor(_barTime);
		}else{
			_scoreObject.GetComponent<TextMesh>().text = score.ToString();
			_scoreObject.GetComponent<TextMesh>().fontSize = 100;
		}


		// resetScore runs at the first spawn of a round and again when the score screen finishes;
		// only the latter, with moles counted, keeps the score, so _lastScore shows the most recent
		// finished round.
		if (_molesCreated > 0 || _bombsCreated > 0)
			_lastScore = score;

		// A new best is written to PlayerPrefs and the board before score is cleared.
		if (score > _bestScore) {
			_bestScore = score;
			saveBestScore ();
		}

		score = 0;
	}

	// Update is called once per frame
	void Update () {
		if (!Input.multiTouchEnabled){
			Debug.Log("multi touch was disabled");
			Input.multiTouchEnabled = true;
		}

		if (!gameStarted )//SETTINGS
			return;

		if (paused) //PAUSE
			return;

		// Counts toward the next spawn; time spent paused or before the start is not added.
		_time = _time + Time.deltaTime;

		// Keeps the music pitch in step with getMusicPitch, which rises as a round gets harder and
		// is 1 outside a running round.
		if (Camera.main.GetComponent<CameraScript>().GetComponent<AudioSource>().pitch != getMusicPitch())
			Camera.main.GetComponent<CameraScript>().GetComponent<AudioSource>().pitch = getMusicPitch();

		if (gameRunning()){
			if (_showingScore)
				return;

			// The clock and bar start only after the first counted mole, so an opening bomb or
			// fast mole does not start them.
			if (gameMode == GameMode.TIMING && _molesCreated > 0) {
				_barTime = _barTime + Time.deltaTime;
				// The drain is per frame, not per second: with a multiplier of 1 the bar loses
				// 0.001 a frame, about 16.7 seconds at 60 fps if nothing raises it.
				_barScale = Mathf.Max(0, _barScale - _barScaleSpeed*getTimingDif());

				_barProgress.transform.localScale = new Vector3 (_barScale, 1, 1);
				_instance._scoreObject.GetComponent<TextMesh> ().text = getStringFromTime(_barTime);
			}

			// If all twelve holders are full, _time keeps growing and the next frame tries again.
			if (_time > _speed*2) {
				bool hasEmptyHolder = false;

				for (int i = 0; i < 12; i++) {
					GameObject holder = GameObject.Find ("mole_holder_" + i);
					if (holder.transform.childCount == 0) {
						hasEmptyHolder = true;
						break;
					}
				}

				if (hasEmptyHolder) {
					// Draws random holders until an empty one turns up; the scan above has just
					// found one, so the loop ends.
					int holder = UnityEngine.Random.Range(0, 12);

					while (GameObject.Find ("mole_holder_" + holder).transform.childCount > 0)
						holder = UnityEngine.Random.Range(0, 12);

					CreateMole (holder);
					_time = 0;
				}
			}

		}else{
			// The round is over; this branch runs once, since _showingScore then blocks it until
			// reset.
			if (_showingScore == true) {
				return;
			} else {
				if (gameMode == GameMode.TIMING) {
					_barProgress.transform.localScale = new Vector3 (0, 1, 1);
				}

				_showingScore = true;
				_gamesPlayed++;
				_cenaPlacar.SetActive(true);

					// After two seconds the camera pans down to the score scene; updateFinalScore
					// runs as the pan starts and resetScore when it ends.
					iTween.MoveTo(Camera.main.gameObject, iTween.Hash ("y", -12.5, "delay", 2, "easeType", "easeInOutQuad", "time", 1, 
						"onstart", "updateFinalScore", 
						"onstarttarget", gameObject,
						"oncompletetarget", gameObject, 
						"oncomplete", "resetScore"));
			}
		}
	}

	/// <summary>
	/// Mode name for analytics and the board; NONE and TIMING both give devil.
	/// </summary>
	public string getGameName() {
		switch (gameMode) {
			case GameMode.CLASSIC:	return "king";
			case GameMode.LIVES:	return "lover";
		}

		return "devil";
	}

	/// <summary>
	/// Classic plays until 100 counted moles, lives while hearts remain, and any other mode while
	/// the bar has width; every case also needs gameStarted.
	/// </summary>
	public static bool gameRunning(){
		bool r;
		switch (gameMode) {
			case GameMode.CLASSIC:
				r = _instance._molesCreated < 100;
			break;
			case GameMode.LIVES:
				r = _instance._hearts > 0;
			break;
			default:
				r = _instance._barScale > 0;
			break;
		}

		return r && gameStarted;
	}

	/// <summary>
	/// Copies the round result to the final-score text, using the m:ss label in timing mode and
	/// score otherwise, and logs it.
	/// </summary>
	public void updateFinalScore(){
		googleAnalytics.LogScreen("ending");
		googleAnalytics.LogEvent(getGameName(), "finished", _scoreObject.GetComponent<TextMesh>().text, 0);

		if (gameMode == GameMode.TIMING) {
			_finalScoreObject.GetComponent<TextMesh>().text = _scoreObject.GetComponent<TextMesh>().text;
			_finalScoreObject.GetComponent<TextMesh>().fontSize = 300;
		} else {
			_finalScoreObject.GetComponent<TextMesh>().text = score.ToString();
			_finalScoreObject.GetComponent<TextMesh>().fontSize = 400;
		}
	}

	public static void shared(){
		_shared = true;
	}

	private void CreateMole(int holderNum){
		GameObject holder = GameObject.Find("mole_holder_"+holderNum);

		// The first spawn of a round clears score through resetScore; in timing mode _barTime is
		// still 0 here, so score becomes 0.
		if (_molesCreated == 0 && _bombsCreated == 0) {
			resetScore ();
		}

		// Picks the kind from UnityEngine.Random.seed: divisible by 6 gives a bomb, else by 3 a
		// knight, else by 4 a fast mole, else a plain mole; for example 9 gives a knight and 8 a
		// fast mole.
		if (UnityEngine.Random.seed % 6 == 0){
			_bombsCreated++;
			checkSpeed();

			GameObject newMole = Instantiate(Resources.Load<GameObject>("Prefabs/bomb_mole"));
			newMole.transform.parent = holder.transform;
			newMole.transform.localPosition = new Vector3(0, 0, 0);

			BombMoleScript bombMole = newMole.GetComponent<BombMoleScript>();
			// Integer division gives holders 0 to 3 the value 1, 4 to 7 the value 2 and 8 to 11
			// the value 3.
			bombMole.setSortingLayer(holderNum/4 + 1);
			// The setSpeed value grows as _speed falls: at 1 it is 1.0, at 0.03 about 4.23.
			bombMole.setSpeed (0.9f + (0.1f/_speed));
		} else if (UnityEngine.Random.seed % 3 == 0) {
			increaseSpeed();

			GameObject newMole = Instantiate(Resources.Load<GameObject>("Prefabs/knight_mole"));
			newMole.transform.parent = holder.transform;
			newMole.transform.localPosition = new Vector3(0, 0, 0);

			KnightMoleScript knight = newMole.GetComponent<KnightMoleScript>();
			knight.setSortingLayer(holderNum/4 + 1);
			knight.setSpeed (0.85f + (0.15f/_speed));
		} else if (UnityEngine.Random.seed % 4 == 0) {
			checkSpeed();

			GameObject newMole = Instantiate(Resources.Load<GameObject>("Prefabs/fast_mole"));
			newMole.transform.parent = holder.transform;
			newMole.transform.localPosition = new Vector3(0, 0, 0);

			FastMoleScript fastMole = newMole.GetComponent<FastMoleScript>();
			fastMole.setSortingLayer(holderNum/4 + 1);
			fastMole.setSpeed (0.95f + (0.05f/_speed));
		}else{
			increaseSpeed();

			GameObject newMole = Instantiate(Resources.Load<GameObject>("Prefabs/mole"));
			newMole.transform.parent = holder.transform;
			newMole.transform.localPosition = new Vector3(0, 0, 0);

			MoleScript mole = newMole.GetComponent<MoleScript>();
			mole.setSortingLayer(holderNum/4 + 1);
			mole.setSpeed (0.85f + (0.15f/_speed));
		}
	}

	private void increaseSpeed(){
		_molesCreated++;

		checkSpeed();
	}

	/// <summary>
	/// Classic follows the count of counted moles, running from 1 at 0 moles to 0.03 at 100. Lives
	/// and timing use fixed points of the curve: about 0.29 and 0.18 after the first spawn, which
	/// means a spawn roughly every 0.59 s and 0.36 s.
	/// </summary>
	private void checkSpeed(){
		if (gameMode == GameMode.CLASSIC)
			_speed = outIn(_molesCreated, 1, -0.97f, 100);
		else if (gameMode == GameMode.LIVES)
			_speed = outIn(33, 1, -0.97f, 100);
		else
			_speed = outIn(50, 1, -0.97f, 100);
	}

	private float quadOut (float t, float b, float c, float d) {
 		return c * Mathf.Sin(t/d * (Mathf.PI/2)) + b;
	}

	/// <summary>
	/// Polynomial ease from b toward b+c as t goes from 0 to d: at t=0 the bracket is 0, and at t=d
	/// it is -2+4.5-1-4+3.5=1, so outIn(100,1,-0.97f,100) is 0.03.
	/// </summary>
	private float outIn (float t, float b, float c, float d) {
		float p1,p2,p3;

		t /= d;
		p1 = t * t;
		p2 = p1 * t;
		p3 = p2 * p1;

 		return b+c*(-2*p3 + 4.5f*p1*p1 - 1*p2 - 4*p1 + 3.5f * t);
	}

	public static void loseHeart(){
		_instance._hearts--;

		// The sound plays only while the count is still 0 or more; updateHearts then hides the
		// lost icons.
		if (_instance._hearts >= 0) {
			_instance.GetComponent<AudioSource> ().clip = (AudioClip)Resources.Load ("Sounds/lose_life");
			_instance.GetComponent<AudioSource> ().Play ();
		}

		updateHearts ();
	}

	/// <summary>
	/// Removes 30 frames' worth of drain at once, floored at 0, which can end a timing round.
	/// </summary>
	public static void lowerBar(){
		_instance._barScale = Mathf.Max(0, _instance._barScale - _instance._barScaleSpeed*30);
	}

	/// <summary>
	/// Adds 30 frames' worth of drain per point, capped at 1; 2 points grow the bar by 0.06.
	/// </summary>
	public static void raiseBar(int points){
		_instance._barScale = Mathf.Min(1, _instance._barScale + (_instance._barScaleSpeed*30*points));
	}

	private static void updateHearts(){
		// heart_i stays visible while more than i hearts remain; with 2 hearts, heart_0 and
		// heart_1 show.
		_instance._heart_0.GetComponent<Renderer>().enabled = _instance._hearts > 0;
		_instance._heart_1.GetComponent<Renderer>().enabled = _instance._hearts > 1;
		_instance._heart_2.GetComponent<Renderer>().enabled = _instance._hearts > 2;
	}

	public static int hearts(){
		return _instance._hearts;
	}
//	Score
	public static void gainPoint(){
		_instance.score++;
	 	
		_instance._scoreObject.GetComponent<TextMesh>().text = _instance.score.ToString();
	}

	public static void losePoint(){
		_instance.score--;
	 	
		_instance._scoreObject.GetComponent<TextMesh>().text = _instance.score.ToString();
	}


	/// <summary>
	/// Called from GameMode.setGameMode; sets the score label to 0 or 0:00 for the new mode and
	/// loads that mode's best.
	/// </summary>
	public static void setGameMode(int gm){
		_instance.googleAnalytics.LogEvent("mode", "select", _instance.getGameName(), 0);

		gameMode = gm;

		if (gameMode == GameMode.TIMING){
			_instance._scoreObject.GetComponent<TextMesh>().text = "0:00";
			_instance._scoreObject.GetComponent<TextMesh>().fontSize = 60;
		}else{
			_instance._scoreObject.GetComponent<TextMesh>().text = "0";
			_instance._scoreObject.GetComponent<TextMesh>().fontSize = 100;
		}

		_instance.loadBestScore ();
	}

	public static string getBestScore(){
		if (gameMode == GameMode.TIMING)
			return _instance.getStringFromTime(_instance.getInstanceBestScore());
		else
			return _instance.getInstanceBestScore().ToString();
	}

	public static GameControlScript getInstance(){
		return _instance;
	}

	/// <summary>
	/// Drain multiplier that rises by 0.25 for every full 30 seconds: _barTime 45 gives 1.25 and 65
	/// gives 1.5.
	/// </summary>
	public static float getTimingDif(){
		return (Mathf.Floor(_instance._barTime/30f)*0.25f)+1;
	}

	public static float getMusicPitch(){
		if (!gameRunning())
			return 1;

		// Timing adds 0.1 per full 30 seconds, classic 0.005 per counted mole (1.5 at 100), and
		// other modes 0.1 per lost heart (1.2 with one heart left).
		if (gameMode == GameMode.TIMING)
			return (Mathf.Floor(_instance._barTime/30f)*0.1f)+1;
		else if (gameMode == GameMode.CLASSIC)
			return (_instance._molesCreated)*0.005f + 1;

		return (3-_instance._hearts)*0.1f + 1;
	}

	/// <summary>
	/// Empties every holder and ends the round. resetScore runs before reset because it reads
	/// _molesCreated, _bombsCreated and _barTime, which reset sets to zero.
	/// </summary>
	public static void stop(){
		for (int i = 0; i < 12; i++) {
			foreach (Transform child in GameObject.Find ("mole_holder_" + i).transform) {
				UnityEngine.Object.Destroy (child.gameObject);
			}
		}

		gameStarted = false;

		_instance.resetScore ();
		_instance.reset ();
	}

	/// <summary>
	/// Like stop, but gameStarted stays set, so spawning resumes with fresh counters; Destroy takes
	/// effect at the end of the frame.
	/// </summary>
	public static void restart(){
		_instance.googleAnalytics.LogEvent("game", "restart", _instance.getGameName(), 0);

		for (int i = 0; i < 12; i++) {
			foreach (Transform child in GameObject.Find ("mole_holder_" + i).transform) {
				UnityEngine.Object.Destroy (child.gameObject);
			}
		}

		_instance.resetScore ();
		_instance.reset ();
	}

	private void loseCoin(){
	}

	public static void earnCoins (int coins) {
		_instance.googleAnalytics.LogEvent(_instance.getGameName(), "earnCoins", coins.ToString(), 0);
	}

	/// <summary>
	/// Reads the time saved on pause or quit, falling back to now when none was saved.
	/// </summary>
	private void loadSavedStatus ()
	{

		currentDate = System.DateTime.Now;
		if (PlayerPrefs.HasKey ("dateString")) {
			oldDate = DateTime.FromBinary (Convert.ToInt64 (PlayerPrefs.GetString ("dateString")));
		} else {
			oldDate = System.DateTime.Now;
		}

		TimeSpan difference = currentDate.Subtract (oldDate);

	}

	/// <summary>
	/// On pause the current time is stored as DateTime.ToBinary text, and on resume loadSavedStatus
	/// reads it back.
	/// </summary>
	public void OnApplicationPause (bool paused) {
		if (paused) {
			PlayerPrefs.SetString ("dateString", System.DateTime.Now.ToBinary().ToString());
		} else {
			loadSavedStatus ();
		}
	}

	private void OnApplicationQuit() {
		PlayerPrefs.SetString ("dateString", System.DateTime.Now.ToBinary().ToString());
	}
}
