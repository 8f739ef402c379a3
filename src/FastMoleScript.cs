using UnityEngine;

public class FastMoleScript : MoleScript {

	// A fast mole lives half as long as a mole given the same speed.
	public override void setSpeed (float speed) {
		base.setSpeed (speed * 2);
	}
}
