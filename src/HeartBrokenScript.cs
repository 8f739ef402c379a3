/*
 * Plays a broken-heart effect: the object starts scaled to zero, its two light children blink, and
 * after a random 0.5 to 1 second a lover mole is spawned beside it on the same sorting layer.
 */
using UnityEngine;
using System.Collections;

public class HeartBrokenScript : MonoBehaviour {
	GameObject _lightsLeft;
	GameObject _lightsRight;

	// Use this for initialization
	void Start () {
		_lightsLeft = transform.Find("heart_lights_left").gameObject;
		_lightsRight = transform.Find("heart_lights_right").gameObject;

		transform.localScale = new Vector3(0, 0, 0);
		StartCoroutine(spawnStealer());
	}

	IEnumerator spawnStealer () {
		yield return new WaitForSeconds(Random.Range(0.5f, 1.0f));

		 // The mole becomes a sibling at the parent's origin and is layered with BaseMoleScript's
		 // walk, not this class's.
		 GameObject newMole = Instantiate(Resources.Load ("Prefabs/lover")) as GameObject;
		newMole.transform.parent = this.transform.parent;
		newMole.transform.localPosition = Vector3.zero;

		BaseMoleScript mole = newMole.GetComponent<BaseMoleScript>();
		mole.ChangeSortingLayerRecursively(newMole, GetComponent<SpriteRenderer>().sortingLayerName);
		mole.setSpeed(4.5f);
	}
	
	// Update is called once per frame
	void Update () {
		// Round(Time.time*4) changes every quarter second, so the lights switch state four times a
		// second.
		bool visible = Mathf.Round(Time.time*4)%2 == 0;

		_lightsLeft.GetComponent<Renderer>().enabled = visible;
		_lightsRight.GetComponent<Renderer>().enabled = visible;
	}

	/// <summary>
	/// Sets the layer on every SpriteRenderer in go and its descendants.
	/// </summary>
	public void ChangeSortingLayerRecursively(GameObject go, string name)
    {
		if (go.GetComponent<SpriteRenderer>() != null) {
       		go.GetComponent<SpriteRenderer>().sortingLayerName = name;
		}

        foreach (Transform child in go.transform)
        {
			ChangeSortingLayerRecursively(child.gameObject, name);
        }
    }
}
