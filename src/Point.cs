using UnityEngine;

/// <summary>
/// The first touch, for ScrollScript.
/// </summary>
public class Point {

	public static bool isPressed {
		get { return Input.touchCount > 0; }
	}

	public static Vector2 touchPosition {
		get { return Input.GetTouch (0).position; }
	}

	public static Vector2 deltaPosition {
		get { return Input.GetTouch (0).deltaPosition; }
	}

	// True when the object's collider holds the world point under the touch.
	public static bool isTouching (GameObject go) {
		return go.GetComponent<Collider2D> ().OverlapPoint (Camera.main.ScreenToWorldPoint (touchPosition));
	}
}
