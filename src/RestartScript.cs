using UnityEngine;

/// <summary>
/// The pause overlay's restart button, shown and hidden by PauseScript and HomeButtonScript.
/// </summary>
public class RestartScript : MonoBehaviour {

	void OnMouseDown () {
		GetComponent<SpriteRenderer> ().color = new Color (0.7f, 0.7f, 0.7f, 1);
	}

	void OnMouseUp () {
		// A hidden button still receives mouse events, so the release is ignored unless it is
		// visible.
		if (!GetComponent<Renderer> ().enabled)
			return;

		GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);

		GameControlScript.restart ();
		PauseScript.pauseGame (false);
	}
}
