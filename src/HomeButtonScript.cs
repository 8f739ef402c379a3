/*
 * Home button shown during pause: a release while visible stops the round, unpauses and hides the
 * pause overlay. It then resets the mode to NONE and pans the camera to the menu at x -20.5,
 * calling showModes on the camera when the pan ends.
 */
using UnityEngine;

public class HomeButtonScript : MonoBehaviour {
	private GameObject _cenaModes;

	public GoogleAnalyticsV4 googleAnalytics;

	// Use this for initialization
	void Start () {
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		_cenaModes = GameObject.Find("cena_modes");
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	void OnMouseDown() {
		GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 1);
	}
	
	void OnMouseUp() {
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

		// PauseScript shows this button only while paused, so presses on it while hidden do
		// nothing.
		if (GetComponent<Renderer>().enabled) {
			goToHome(1.0f);
		}
	}

	private void goToHome(float delay){
		googleAnalytics.LogEvent("game", "back", GameControlScript.getInstance().getGameName(), 0);

		// stop runs before the mode change, so the round's score is recorded under the current
		// mode's key.
		GameControlScript.stop();

		_cenaModes.SetActive(true);
		GameControlScript.paused = false;

		GetComponent<Renderer>().enabled = GameControlScript.paused;

		GameObject.Find("pause").gameObject.GetComponent<Renderer>().enabled = !GameControlScript.paused;
		GameObject.Find("play").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;
		GameObject.Find("restart").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;

		GameObject.Find("blackout").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;

		GameMode.setGameMode(GameMode.NONE);

		iTween.MoveTo(Camera.main.gameObject, iTween.Hash ("x", -20.5f, "easeType", "easeInOutQuad", "delay", delay, "time", 1, "oncompletetarget", Camera.main.gameObject, "oncomplete", "showModes"));
	}
}
