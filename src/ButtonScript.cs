using UnityEngine;

/// <summary>
/// A mode button on the modes screen; a scroll of the list blocks its action.
/// </summary>
public class ButtonScript : MonoBehaviour {
	public static bool blockButtonAction;

	public int gameMode;

	void OnMouseDown () {
		GetComponent<SpriteRenderer> ().color = new Color (0.7f, 0.7f, 0.7f, 1);
	}

	void OnMouseUp () {
		GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 1);

		if (!blockButtonAction)
			GameMode.setGameMode (gameMode);
	}
}
