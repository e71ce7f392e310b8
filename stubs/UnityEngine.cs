// Stand-in for the Unity engine, which is not rebuilt here: only the members that the two scripts,
// the example and the tests call, kept in memory, and the frame loop (Engine) that Unity itself
// runs. There are no scenes, rendering, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement {}

namespace UnityEngine.UI {

	/// <summary>Keeps value between minValue and maxValue.</summary>
	public class Slider : Behaviour {
		public float minValue = 0, maxValue = 1;
		float current;
		public float value { get { return current; } set { current = Math.Clamp (value, minValue, maxValue); } }
	}
}

namespace UnityEngine {

	public class Object {
		public string name;

		public static implicit operator bool (Object obj) { return !ReferenceEquals (obj, null); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject copy = new GameObject (original.name + "(Clone)");
			copy.transform.position = position;
			return copy;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public void SetActive (bool value) { activeSelf = value; }

		/// <summary>Wakes the new component at once (Awake), as Unity does.</summary>
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this, name = name };
			components.Add (component);
			Engine.Send (component, "Awake");
			return component;
		}

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }

		public void SendMessage (string methodName, object value) {
			foreach (Component component in components.ToList ()) {
				Engine.Send (component, methodName, value);
			}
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
		internal bool started;

		/// <summary>Calls this script's method methodName after time seconds of scaled time.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((Time.now + time, this, methodName));
		}

		/// <summary>Runs this script's coroutine methodName at once to its first yield.</summary>
		public void StartCoroutine (string methodName) {
			Engine.Continue ((IEnumerator)Engine.Send (this, methodName));
		}
	}

	public class Transform : Component {
		public Vector3 position;
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion {
		public static readonly Quaternion identity;
	}

	public class Collision {
		public readonly GameObject gameObject;
		public Collision (GameObject gameObject) { this.gameObject = gameObject; }
	}

	public class Animator : Behaviour {}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	/// <summary>No scene is loaded here, so an operation is done as soon as it starts.</summary>
	public class AsyncOperation {
		public readonly bool isDone = true;
	}

	public static class Time {
		internal static double now;
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get { return (float)now; } }
		public static float timeScale = 1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	/// <summary>Saved values, kept in memory.</summary>
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int> ();
		public static bool HasKey (string key) { return ints.ContainsKey (key); }
		public static int GetInt (string key) { return ints.TryGetValue (key, out int value) ? value : 0; }
		public static void SetInt (string key, int value) { ints[key] = value; }
	}

	/// <summary>
	/// No scenes exist here: a load keeps which level was asked for, by build index or by name.
	/// </summary>
	public static class Application {
		public static int loadedLevel = -1;
		public static string loadedLevelName;

		public static void LoadLevel (int index) {
			loadedLevel = index;
			loadedLevelName = null;
		}

		public static AsyncOperation LoadLevelAsync (string levelName) {
			loadedLevel = -1;
			loadedLevelName = levelName;
			return new AsyncOperation ();
		}
	}

	/// <summary>
	/// The engine's own part, which no script calls: the objects of the scene and the frame loop.
	/// </summary>
	public static class Engine {
		public const float Frame = 0.02f;
		const double Epsilon = 1e-6;

		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(double time, MonoBehaviour target, string method)> invokes = new List<(double, MonoBehaviour, string)> ();
		static readonly List<(IEnumerator routine, Func<bool> ready)> coroutines = new List<(IEnumerator, Func<bool>)> ();

		/// <summary>A clean engine: no objects, nothing pending, time scale and volume 1, no saved prefs.</summary>
		public static void Reset () {
			objects.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			PlayerPrefs.ints.Clear ();
			Time.now = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Application.loadedLevel = -1;
			Application.loadedLevelName = null;
		}

		/// <summary>
		/// Lets seconds pass in frames. Each frame scaled time moves on by the frame times the time
		/// scale; each enabled script on an active object gets Start once, then Update; the Invokes
		/// that are due run in the order they fall due; the coroutines whose wait is over go on.
		/// </summary>
		public static void Run (float seconds) {
			for (int frame = (int)Math.Round (seconds / Frame); frame > 0; frame--) {
				Time.now += Frame * Time.timeScale;
				foreach (MonoBehaviour script in objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<MonoBehaviour> ()).ToList ()) {
					if (!script.enabled) continue;
					if (!script.started) {
						script.started = true;
						Send (script, "Start");
					}
					Send (script, "Update");
				}
				foreach (var invoke in invokes.Where (i => Due (i.time)).OrderBy (i => i.time).ToList ()) {
					invokes.Remove (invoke);
					Send (invoke.target, invoke.method);
				}
				foreach (var coroutine in coroutines.Where (c => c.ready ()).ToList ()) {
					coroutines.Remove (coroutine);
					Continue (coroutine.routine);
				}
			}
		}

		internal static void Continue (IEnumerator routine) {
			if (!routine.MoveNext ()) return;
			object wait = routine.Current;
			double until = Time.now + ((wait as WaitForSeconds)?.seconds ?? 0);
			coroutines.Add ((routine, () => wait is AsyncOperation operation ? operation.isDone : Due (until)));
		}

		/// <summary>Whether scaled time has reached time.</summary>
		static bool Due (double time) { return time <= Time.now + Epsilon; }

		/// <summary>Calls target's method by name, private ones included, where it has one.</summary>
		internal static object Send (object target, string method, params object[] args) {
			MethodInfo found = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return found?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
