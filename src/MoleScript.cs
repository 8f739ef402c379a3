using UnityEngine;

public class MoleScript : BaseMoleScript {

	protected override void hit () {
		GameControlScript.gainPoint ();

		// Only timing mode refills the bar on a hit; an escape lowers it.
		if (GameControlScript.gameMode == GameMode.TIMING)
			GameControlScript.raiseBar (1);

		Destroy (gameObject);
	}

	protected override void escaped () {
		if (GameControlScript.gameMode == GameMode.LIVES)
			loseHeart ();
		else if (GameControlScript.gameMode == GameMode.TIMING)
			GameControlScript.lowerBar ();
	}
}
