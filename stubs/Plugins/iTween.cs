// Stand-in of the iTween plug-in: the MoveTo and ValueTo tweens that the game calls.
using UnityEngine;
using System;
using System.Collections;

public class iTween : MonoBehaviour {
	private Hashtable _args;
	private bool _value;
	private float _elapsed;
	private bool _begun;
	private Vector3 _from;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		launch (target, args, false);
	}

	public static void ValueTo (GameObject target, Hashtable args) {
		launch (target, args, true);
	}

	private static void launch (GameObject target, Hashtable args, bool value) {
		iTween tween = target.AddComponent<iTween> ();
		tween._args = args;
		tween._value = value;
	}

	private float number (string key, float otherwise) {
		return _args.ContainsKey (key) ? Convert.ToSingle (_args[key]) : otherwise;
	}

	// Sends the message named under key to the object under key + "target", or to the tweened object.
	private void send (string key, object value) {
		if (!_args.ContainsKey (key))
			return;

		GameObject target = (_args[key + "target"] as GameObject) ?? gameObject;
		target.SendMessage ((string)_args[key], value);
	}

	void Update () {
		_elapsed += Time.deltaTime;

		float delay = number ("delay", 0);
		if (_elapsed < delay)
			return;

		if (!_begun) {
			_begun = true;
			_from = transform.position;
			send ("onstart", null);
		}

		float time = number ("time", 1);
		float t = time <= 0 ? 1 : Mathf.Min (1, (_elapsed - delay) / time);
		// Any ease type but easeInOutQuad runs linear here; iTween itself eases by easeOutExpo
		// when none is given.
		float eased = "easeInOutQuad".Equals (_args["easeType"]) ? (t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t)) : t;

		if (_value) {
			float from = number ("from", 0);
			send ("onupdate", from + (number ("to", 0) - from) * eased);
		} else {
			Vector3 to = new Vector3 (number ("x", _from.x), number ("y", _from.y), number ("z", _from.z));
			transform.position = _from + (to - _from) * eased;
		}

		if (t >= 1) {
			send ("oncomplete", null);
			Destroy (this);
		}
	}
}
