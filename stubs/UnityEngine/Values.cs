// Stand-in of the Unity engine: its value types, helpers and static services, as far as the game calls them.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2 (0, 0); } }
		public static float Distance (Vector2 a, Vector2 b) { return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float f) { return new Vector2 (a.x * f, a.y * f); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float f) { return new Vector3 (a.x * f, a.y * f, a.z * f); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b) : this (r, g, b, 1) { }
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin (float f) { return (float)Math.Sin (f); }
		public static float Abs (float f) { return Math.Abs (f); }
		public static float Min (float a, float b) { return Math.Min (a, b); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static float Round (float f) { return (float)Math.Round (f); }
		public static float Clamp (float value, float min, float max) { return Math.Max (min, Math.Min (max, value)); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp (t, 0, 1); }
	}

	/// <summary>An xorshift generator whose state is the seed, so seed changes with every Range call.</summary>
	public static class Random {
		static uint _state = (uint)Environment.TickCount | 1;

		public static int seed { get { return (int)_state; } }
		public static void InitState (int seed) { _state = (uint)seed * 747796405u + 2891336453u; }

		static uint next () {
			_state ^= _state << 13;
			_state ^= _state >> 17;
			_state ^= _state << 5;
			return _state;
		}

		public static int Range (int min, int max) { return max <= min ? min : min + (int)(next () % (uint)(max - min)); }
		public static float Range (float min, float max) { return min + (max - min) * (next () / (float)uint.MaxValue); }
	}

	public static class Time {
		internal static int frame;
		/// <summary>
		/// This is fixed at 1/60 s, unlike Unity, where it is the measured time of the last frame;
		/// time here is the stepped frame count times that.
		/// </summary>
		public static float deltaTime { get { return 1 / 60f; } }
		public static float time { get { return frame * deltaTime; } }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	/// <summary>
	/// Min and max are dropped here; Unity's RangeAttribute keeps them in its min and max fields.
	/// </summary>
	public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	public class ExecuteInEditMode : Attribute { }

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Coroutine { }

	public struct Touch {
		public Vector2 position, deltaPosition;
	}

	public static class Input {
		internal static List<Touch> touches = new List<Touch> ();
		public static bool multiTouchEnabled { get; set; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches[index]; }
	}

	public static class Screen {
		/// <summary>
		/// The size is fixed at 640 by 960 here; Unity gives the real screen size.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 0; } }
	}

	public enum RuntimePlatform { IPhonePlayer, Android, WebGLPlayer, LinuxPlayer }
	public enum SystemLanguage { English, Spanish, Portuguese, Chinese }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;

		/// <summary>
		/// Read from the LANG variable here; Unity takes the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable ("LANG") ?? "";
				if (lang.StartsWith ("es")) return SystemLanguage.Spanish;
				if (lang.StartsWith ("pt")) return SystemLanguage.Portuguese;
				if (lang.StartsWith ("zh")) return SystemLanguage.Chinese;
				return SystemLanguage.English;
			}
		}

		/// <summary>The web page's part: prints the call.</summary>
		public static void ExternalCall (string function, params object[] args) {
			Console.WriteLine ("ExternalCall " + function + "(" + string.Join (", ", args) + ")");
		}
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Held in memory for the run only; Unity saves them to disk.
		/// </summary>
		internal static Dictionary<string, object> values = new Dictionary<string, object> ();
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static int GetInt (string key) { return values.TryGetValue (key, out object v) && v is int i ? i : 0; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static string GetString (string key) { return values.TryGetValue (key, out object v) && v is string s ? s : ""; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object> ();
		public static Object Load (string path) { return assets.TryGetValue (path, out Object o) ? o : null; }
		public static T Load<T> (string path) where T : Object { return Load (path) as T; }
		/// <summary>
		/// Does nothing and returns nothing here; Unity unloads unused assets and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets () { }
	}

	static class Format {
		public static string Number (float f) { return f.ToString ("0.##", CultureInfo.InvariantCulture); }
	}
}
