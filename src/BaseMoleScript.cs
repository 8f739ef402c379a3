using UnityEngine;

/// <summary>
/// A mole's life: its angle grows from 0 with its speed, the scale follows the sine of the angle,
/// and at 207 degrees it has escaped. With no speed (the mode buttons) it never moves.
/// </summary>
public class BaseMoleScript : MonoBehaviour {
	public const float RESTING_ANGLE = 2.3561945f; //135
	public const float ESCAPED_ANGLE = 3.6128316f; //207

	private float _angle;
	private float _speed;

	// Update is called once per frame
	void Update () {
		if (_speed == 0 || GameControlScript.paused)
			return;

		_angle += Time.deltaTime * _speed;
		setScaleTime (_angle);

		if (_angle >= ESCAPED_ANGLE) {
			escaped ();
			Destroy (gameObject);
		}
	}

	void OnMouseDown () {
		// Only a mole still out of its hole, under 180 degrees, can be hit.
		if (!GameControlScript.paused && _angle < Mathf.PI)
			hit ();
	}

	protected virtual void hit () {
	}

	protected virtual void escaped () {
	}

	public virtual void setSpeed (float speed) {
		_speed = speed;
	}

	/// <summary>
	/// 0 at 0, about 1.41 at 90 degrees, 1 (the resting size) at 135, and 0 from 180 on.
	/// </summary>
	public void setScaleTime (float angle) {
		float scale = Mathf.Max (0, Mathf.Sin (angle) / Mathf.Sin (RESTING_ANGLE));

		transform.localScale = new Vector3 (scale, scale, scale);
	}

	public void setSortingLayer (int row) {
		ChangeSortingLayerRecursively (gameObject, "row" + row);
	}

	public void ChangeSortingLayerRecursively (GameObject go, string name) {
		FinalScoreScript.ChangeSortingLayerRecursively (go, name);
	}

	protected string sortingLayer () {
		return GetComponent<Renderer> ().sortingLayerName;
	}

	/// <summary>
	/// Puts a new instance of the prefab in this mole's holder.
	/// </summary>
	protected GameObject spawnInHole (string prefab) {
		GameObject spawned = Instantiate (Resources.Load<GameObject> (prefab));
		spawned.transform.parent = transform.parent;
		spawned.transform.localPosition = Vector3.zero;

		return spawned;
	}

	/// <summary>
	/// Costs a heart and leaves a broken heart in the hole for 2 seconds, which sends the lover out.
	/// </summary>
	protected void loseHeart () {
		GameControlScript.loseHeart ();

		GameObject heart = spawnInHole ("Prefabs/heart_broken");
		heart.GetComponent<HeartBrokenScript> ().ChangeSortingLayerRecursively (heart, sortingLayer ());
		Destroy (heart, 2);
	}
}
