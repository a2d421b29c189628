// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): not the engine, only
// the members the scripts call, plus Host, through which a program plays the engine's part (the
// scene's objects, frames, coroutines, held keys and collisions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static Object FindObjectOfType (Type type) {
			foreach (GameObject g in Host.objects.ToArray ()) {
				if (g.activeSelf) {
					foreach (Component c in g.components) {
						if (type.IsInstanceOfType (c)) return c;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Makes an empty object named after the original with "(Clone)" added. Unlike Unity, it
		/// copies no components or children, only the given position and rotation.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject (original.name + "(Clone)");
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Host.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }
		public void SetActive (bool value) { active = value; }

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) {
				if (c is T) return (T)c;
			}
			return null;
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void StartCoroutine (IEnumerator routine) {
			// Runs the routine up to its first yield at once, as Unity does, but returns nothing
			// where Unity returns a Coroutine.
			Host.Resume (new Host.Routine { body = routine });
		}
	}

	/// <summary>Angles add up, as they do for turns about one axis.</summary>
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;

		public void Rotate (float x, float y, float z) {
			Vector3 e = rotation.eulerAngles;
			rotation.eulerAngles = new Vector3 ((e.x + x) % 360f, (e.y + y) % 360f, (e.z + z) % 360f);
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion {
		public Vector3 eulerAngles;
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component {
		public RigidbodyConstraints constraints;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public List<AudioClip> played = new List<AudioClip> ();
		public void PlayOneShot (AudioClip clip, float volume) { played.Add (clip); }
	}

	public class Animator : Component {
		Dictionary<string, bool> flags = new Dictionary<string, bool> ();
		public void SetBool (string name, bool value) { flags [name] = value; }
		public bool GetBool (string name) { bool v; return flags.TryGetValue (name, out v) && v; }
	}

	public class Collision {
		public GameObject gameObject;
	}

	public class HideInInspector : Attribute {
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		public static int loadedLevel;
		public static string loadedLevelName;
		public static string openedURL;

		/// <summary>
		/// Only clears the scene and builds no objects, unlike Unity, which creates the level's
		/// contents.
		/// </summary>
		public static void LoadLevel (int index) { Host.Clear (); loadedLevel = index; loadedLevelName = null; }
		/// <summary>
		/// Leaves loadedLevel at -1, where Unity would give the loaded scene's build index.
		/// </summary>
		public static void LoadLevel (string name) { Host.Clear (); loadedLevel = -1; loadedLevelName = name; }
		/// <summary>
		/// Records the address and opens nothing, unlike Unity, which opens it in a browser.
		/// </summary>
		public static void OpenURL (string url) { openedURL = url; }
	}

	public enum ScreenOrientation { AutoRotation, LandscapeLeft }

	public static class Screen {
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyDown (KeyCode key) { return Host.keys.Contains (key) && !Host.held.Contains (key); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live in memory for this process only, unlike Unity, which saves them to disk.
		/// </summary>
		static Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static void SetInt (string key, int value) { ints [key] = value; }
		public static int GetInt (string key) { int v; ints.TryGetValue (key, out v); return v; }
	}

	/// <summary>The engine's part: the loaded scene's objects and coroutines, and its frames.</summary>
	public static class Host {
		internal class Routine {
			public IEnumerator body;
			public float wait;
		}

		public static List<GameObject> objects = new List<GameObject> ();
		public static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static List<Routine> routines = new List<Routine> ();

		/// <summary>Ends the scene's objects and coroutines, as a scene load does.</summary>
		public static void Clear () {
			objects.Clear ();
			routines.Clear ();
			held.Clear ();
		}

		/// <summary>One frame of the given length: Start on new behaviours, Update, then the
		/// coroutines that were waiting when the frame began.</summary>
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			Routine[] waiting = routines.ToArray ();
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (GameObject g in objects.ToArray ()) {
				if (g.activeSelf) {
					foreach (Component c in g.components) {
						if (c is MonoBehaviour) live.Add ((MonoBehaviour)c);
					}
				}
			}
			foreach (MonoBehaviour m in live) {
				if (!m.started) {
					m.started = true;
					Call (m, "Start");
				}
			}
			foreach (MonoBehaviour m in live) Call (m, "Update");
			held = new HashSet<KeyCode> (keys);
			foreach (Routine r in waiting) {
				r.wait -= Time.deltaTime;
				if (r.wait <= 1e-4f) {
					routines.Remove (r);
					Resume (r);
				}
			}
		}

		/// <summary>Hands a collision to the behaviours of the object that was hit.</summary>
		public static void Collide (GameObject hit, GameObject other) {
			foreach (Component c in hit.components.ToArray ()) {
				if (c is MonoBehaviour) Call (c, "OnCollisionEnter", new Collision { gameObject = other });
			}
		}

		internal static void Resume (Routine r) {
			if (!r.body.MoveNext ()) return;
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.wait = w == null ? 0f : w.seconds;
			routines.Add (r);
		}

		static void Call (object target, string method, params object[] args) {
			MethodInfo m = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke (target, args);
		}
	}
}

namespace UnityEngine.UI {

	public class Scrollbar : Component {
		float value;
		public float size { get { return value; } set { this.value = Math.Max (0f, Math.Min (1f, value)); } }
	}
}
