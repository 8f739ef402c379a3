using UnityEngine;

/// <summary>
/// On the camera, beside the music's AudioSource.
/// </summary>
public class CameraScript : MonoBehaviour {

	// Called when the camera is back on the modes screen: the mode moles pop back in, the reverse
	// of GameMode.hideMole.
	public void showModes () {
		showMole (GameObject.Find ("king"), 0);
		showMole (GameObject.Find ("lover"), 0.15f);
		showMole (GameObject.Find ("devil"), 0.30f);
	}

	private void showMole (GameObject mole, float delay) {
		iTween.ValueTo (mole, iTween.Hash ("from", 0f, "to", BaseMoleScript.RESTING_ANGLE, "time", 1f, "delay", delay, "onupdate", "setScaleTime"));
	}
}
