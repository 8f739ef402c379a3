// Stand-in of the Unity engine: its objects and components, as far as the game calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object equals null, as in Unity.
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		public static void Destroy (Object obj) { Destroy (obj, 0); }
		public static void Destroy (Object obj, float t) { Player.destroys.Add (new KeyValuePair<float, Object> (Time.time + t, obj)); }

		public static T Instantiate<T> (T original) where T : Object {
			return (T)(Object)((GameObject)(Object)original).clone (original.name + "(Clone)");
		}

		public static T FindObjectOfType<T> () where T : Component {
			foreach (GameObject go in Player.live ()) {
				T found = go.GetComponent<T> ();
				if (found != null) return found;
			}
			return null;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool asset;
		private bool _active = true;

		public GameObject (string name) {
			this.name = name;
			Player.objects.Add (this);
			transform = AddComponent<Transform> ();
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive (bool value) { _active = value; }

		public T AddComponent<T> () where T : Component, new () { return (T)add (new T ()); }

		private Component add (Component c) {
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour b) Player.behaviours.Add (b);
			return c;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components)
				if (c is T found) return found;
			return null;
		}

		/// <summary>Calls the method on each behaviour that has it, passing value when it takes one.</summary>
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ())
				if (c is MonoBehaviour b) Player.call (b, methodName, value);
		}

		/// <summary>An active object by name, or by a path a/b of names whose last one's parent is named a.</summary>
		public static GameObject Find (string name) {
			string[] path = name.Split ('/');
			foreach (GameObject go in Player.live ())
				if (named (go.transform, path, path.Length - 1)) return go;
			return null;
		}

		private static bool named (Transform t, string[] path, int i) {
			return t != null && t.gameObject.name == path[i] && (i == 0 || named (t.parent, path, i - 1));
		}

		internal GameObject clone (string cloneName) {
			GameObject copy = new GameObject (cloneName);
			copy._active = _active;
			foreach (Component c in components) {
				Component made = c is Transform ? copy.transform : copy.add ((Component)Activator.CreateInstance (c.GetType ()));
				for (Type t = c.GetType (); t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized) f.SetValue (made, f.GetValue (c));
			}
			foreach (Transform child in transform)
				child.gameObject.clone (child.gameObject.name).transform.parent = copy.transform;
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			Player.start (this, routine);
			return new Coroutine ();
		}
	}

	/// <summary>Positions add up through the parents; there is no rotation or scale of the children.</summary>
	public class Transform : Component, IEnumerable {
		[NonSerialized] private Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Vector3 eulerAngles {
			get { return _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles; }
			set { localEulerAngles = _parent == null ? value : value - _parent.eulerAngles; }
		}

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) _parent.children.Remove (this);
				// localPosition is kept, so the world position moves with the new parent; Unity's
				// parent setter keeps the world position instead.
				_parent = value;
				if (value != null) value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform Find (string path) {
			Transform t = this;
			foreach (string name in path.Split ('/')) {
				t = t.children.Find (c => c.gameObject.name == name);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Color color = new Color (1, 1, 1, 1);
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public int fontSize;
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set; in Unity it turns false when the clip ends.
		/// </summary>
		public void Play () { isPlaying = clip != null; }
	}

	public abstract class Collider2D : Behaviour {
		public abstract bool OverlapPoint (Vector2 point);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);

		public override bool OverlapPoint (Vector2 point) {
			Vector3 centre = transform.position;
			return Math.Abs (point.x - centre.x) <= size.x / 2 && Math.Abs (point.y - centre.y) <= size.y / 2;
		}
	}

	/// <summary>An orthographic camera looking down z.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				// The first enabled camera found is main; Unity takes the enabled one tagged
				// MainCamera.
				foreach (GameObject go in Player.live ()) {
					Camera camera = go.GetComponent<Camera> ();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}

		private float unit { get { return 2 * orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3 (c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, 0);
		}

		public Vector3 WorldToScreenPoint (Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3 ((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, 0);
		}
	}
}
