using UnityEngine;

public class KnightMoleScript : MoleScript {
	private bool _armoured = true;

	// The first hit only knocks the armour off; the second counts as a mole's hit.
	protected override void hit () {
		if (_armoured) {
			_armoured = false;
			return;
		}

		base.hit ();
	}
}
