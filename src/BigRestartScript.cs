/*
 * Restart button on the final score screen: a press darkens its sprite, and a release while
 * visible restores the colour and pans the camera back to y 0, whose completion calls startGame on
 * GameControl.
 */
using UnityEngine;

public class BigRestartScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseDown() {
		GetComponent<SpriteRenderer> ().color = new Color(0.7f, 0.7f, 0.7f, 1);

	}

	void OnMouseUp() {
		if (!GetComponent<Renderer>().enabled)
			return;

		GetComponent<SpriteRenderer> ().color = new Color(1, 1, 1, 1);

		iTween.MoveTo(Camera.main.gameObject, iTween.Hash ("y", 0, "easeType", "easeInOutQuad", "time", 1, "oncompletetarget", GameObject.Find("GameControl"), "oncomplete", "startGame"));
	}
}
