using UnityEngine;

public class BombMoleScript : BaseMoleScript {

	// A hit sets off an explosion in the hole and costs a point, a heart or some bar; an escape costs nothing.
	protected override void hit () {
		ChangeSortingLayerRecursively (spawnInHole ("Prefabs/explosion"), sortingLayer ());

		switch (GameControlScript.gameMode) {
			case GameMode.LIVES:
				loseHeart ();
				break;
			case GameMode.TIMING:
				GameControlScript.lowerBar ();
				break;
			default:
				GameControlScript.losePoint ();
				break;
		}

		Destroy (gameObject);
	}
}
