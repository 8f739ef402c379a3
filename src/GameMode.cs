/*
 * Holds the mode constants and switches modes. setGameMode shows hearts only in lives mode and the
 * speed bar only in timing mode, then passes the mode to GameControlScript. For any mode but NONE
 * it also tweens the three menu moles away and pans the camera to x 0, whose completion calls
 * startGame.
 */
using UnityEngine;
using System.Collections;

public class GameMode {
	public const int NONE = 0;
	public const int CLASSIC = 1;
	public const int LIVES = 2;
	public const int TIMING = 3;

	private static GameObject _heart_0;
	private static GameObject _heart_1;
	private static GameObject _heart_2;
	
	private static GameObject _speedBar;

	public static void setGameMode(int gm){
		// Found once and cached, since GameObject.Find cannot locate them again after
		// SetActive(false).
		if (_heart_0 == null) {
			_heart_0 = GameObject.Find ("heart_0");
			_heart_1 = GameObject.Find ("heart_1");
			_heart_2 = GameObject.Find ("heart_2");
		}

		_heart_0.SetActive (gm == LIVES);
		_heart_1.SetActive (gm == LIVES);
		_heart_2.SetActive (gm == LIVES);

		if (_speedBar == null) {
			_speedBar = GameObject.Find ("speed_outline");
		}

		_speedBar.SetActive (gm == TIMING);

		GameControlScript.setGameMode (gm);

		if (gm == NONE)
			return;

		hideMole (GameObject.Find ("king").gameObject, 0);
		hideMole (GameObject.Find ("lover").gameObject, 0.15f);
		hideMole (GameObject.Find ("devil").gameObject, 0.30f);

        		iTween.MoveTo(Camera.main.gameObject, iTween.Hash ("x", 0, "easeType", "easeInOutQuad", "delay", 1, "time", 1, "oncompletetarget", GameObject.Find("GameControl"), "oncomplete", "startGame"));
	}

	/// <summary>
	/// Tweens a value from the resting to the escaped angle over one second after the delay,
	/// sending each step to setScaleTime on the mole.
	/// </summary>
	private static void hideMole(GameObject mole, float delay){
		Hashtable values = new Hashtable();
		values.Add("from", BaseMoleScript.RESTING_ANGLE);
		values.Add("to", BaseMoleScript.ESCAPED_ANGLE);
		values.Add("time", 1f);
		values.Add("delay", delay);
		values.Add("onupdate", "setScaleTime");

		iTween.ValueTo(mole, values);
	}
}
