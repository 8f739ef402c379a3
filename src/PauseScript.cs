/*
 * Pause toggle: a release flips GameControlScript.paused, and pauseGame swaps the pause icon for
 * the play, home and restart buttons and the blackout overlay.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
	static private PauseScript _instance;
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 1);
		// The play icon is darkened along with this one; pauseGame restores its colour.
		GameObject.Find("play").GetComponent<SpriteRenderer>().color = new Color(0.7f, 0.7f, 0.7f, 1);
	}
	
	void OnMouseUp() {
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

		// Presses are ignored once a round has ended unless an active coins_board exists, since
		// Find skips inactive objects.
		if (!GameControlScript.gameRunning() && GameObject.Find("coins_board") == null)
			return;

		pauseGame(!GameControlScript.paused);
	}

	public static void pauseGame(bool value){
		GameObject.Find("play").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);

		GameControlScript.paused = value;

		_instance.GetComponent<Renderer>().enabled = !GameControlScript.paused;
		GameObject.Find("play").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;
		GameObject.Find("home").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;
		GameObject.Find("restart").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;

		GameObject.Find("blackout").gameObject.GetComponent<Renderer>().enabled = GameControlScript.paused;
	}
}
