/*
 * Moves the final-score text and every object beneath it onto the "hud" sorting layer at startup,
 * with the text mesh at sorting order 1.
 */
using UnityEngine;

public class FinalScoreScript : MonoBehaviour {

	private static int _order;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().sortingOrder = 1;
		_order = 1;

		ChangeSortingLayerRecursively(gameObject, "hud");
	}

	// Update is called once per frame
	void Update () {
	}

	 /// <summary>
	 /// Depth-first walk over go and its descendants: each object gets its SpriteRenderer layer
	 /// set, or else its MeshRenderer layer, and objects with neither are still searched.
	 /// </summary>
	 public static void ChangeSortingLayerRecursively(GameObject go, string name)
    {
		if (go.GetComponent<SpriteRenderer>() != null) {
       		go.GetComponent<SpriteRenderer>().sortingLayerName = name;
		}
		else if (go.GetComponent<MeshRenderer>() != null) {
			go.GetComponent<MeshRenderer>().sortingLayerName = name;
		}

		_order++;
        foreach (Transform child in go.transform)
        {
			ChangeSortingLayerRecursively(child.gameObject, name);
        }
    }
}
