// The example program: it plays the engine's part for the two scripts, on the stand-in engine in
// stubs/. Arguments KEY=NUMBER are saved progress; each typed line is a wait, a menu button or a
// hit on the player car, and a line of state follows it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objects the two scripts are wired to in their scenes, each named after its field.
/// </summary>
public static class Scene {

	public static UnlockLevels menu;
	public static player_health car;

	static readonly string[] placedOff = { "PanelSelection", "PanelSetting", "PanelLoading", "GameOver" };

	public static void Build () {
		menu = new GameObject ("Menu").AddComponent<UnlockLevels> ();
		car = new GameObject ("PlayerCar").AddComponent<player_health> ();
		new GameObject ("CarCamera").AddComponent<RCCCarCamera> ();
		new GameObject ("CarController").AddComponent<RCCCarControllerV2> ();
		foreach (MonoBehaviour script in new MonoBehaviour[] { menu, car }) {
			foreach (FieldInfo field in script.GetType ().GetFields ()) {
				if (field.FieldType == typeof(GameObject)) {
					GameObject target = new GameObject (field.Name);
					target.SetActive (!placedOff.Contains (field.Name));
					if (field.Name.StartsWith ("slider")) target.AddComponent<Slider> ();
					field.SetValue (script, target);
				} else if (field.FieldType == typeof(Transform)) {
					field.SetValue (script, new GameObject (field.Name).transform);
				} else if (field.FieldType == typeof(Slider)) {
					Slider bar = new GameObject (field.Name).AddComponent<Slider> ();
					bar.maxValue = 100;
					bar.value = 100;
					field.SetValue (script, bar);
				} else if (field.FieldType == typeof(GameObject[])) {
					bool unlocked = field.Name == "buttonUnlockedLevel";
					field.SetValue (script, Enumerable.Range (1, unlocked ? 6 : 5).Select (i => Button (unlocked, i)).ToArray ());
				}
			}
		}
	}

	/// <summary>Unlocked buttons are placed off with their Animator off, locked ones on.</summary>
	static GameObject Button (bool unlocked, int number) {
		GameObject button = new GameObject ((unlocked ? "Unlocked" : "Locked") + number);
		button.SetActive (!unlocked);
		if (unlocked) button.AddComponent<Animator> ().enabled = false;
		return button;
	}

	/// <summary>The player car hits an object with this tag, which is not one of the scene's objects.</summary>
	public static void Hit (string tag) {
		GameObject other = new GameObject (tag);
		other.tag = tag;
		Engine.objects.Remove (other);
		car.gameObject.SendMessage ("OnCollisionEnter", new Collision (other));
	}

	/// <summary>The names of the active objects; a button whose Animator is on carries a *.</summary>
	public static string Active () {
		return string.Join (" ", Engine.objects.Where (o => o.activeSelf).Select (o => o.name + (o.GetComponent<Animator> ()?.enabled == true ? "*" : "")));
	}
}

public static class Program {

	public static void Main (string[] args) {
		foreach (string arg in args) {
			string[] pair = arg.Split ('=');
			PlayerPrefs.SetInt (pair[0], int.Parse (pair[1]));
		}
		Scene.Build ();
		Engine.Run (Engine.Frame);
		Console.WriteLine (State ());
		for (string line; (line = Console.ReadLine ()) != null; ) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "wait") {
				Engine.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
			} else if (typeof(UnlockLevels).GetMethod (words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) is MethodInfo button) {
				button.Invoke (Scene.menu, null);
			} else {
				Scene.Hit (words[0]);
			}
			Console.WriteLine (State ());
		}
	}

	/// <summary>One line of state; ads are the calls since the last line.</summary>
	static string State () {
		string ads = AdsManager.Instance.calls.Count > 0 ? string.Join (",", AdsManager.Instance.calls) : "-";
		AdsManager.Instance.calls.Clear ();
		object loaded = Application.loadedLevelName ?? (Application.loadedLevel < 0 ? "-" : (object)Application.loadedLevel);
		return FormattableString.Invariant ($"time={Time.time:0.00} timeScale={Time.timeScale} volume={AudioListener.volume} health={Scene.car.max_health} healthbar={Scene.car.health_slider.value} loadingbar={Scene.menu.sliderSceneLoadingProgressBar.GetComponent<Slider> ().value:0.00} loaded={loaded} camera={OnOff (RCCCarCamera.instance)} controller={OnOff (RCCCarControllerV2.instance)} ads={ads} active: ") + Scene.Active ();
	}

	static string OnOff (Behaviour behaviour) { return behaviour.enabled ? "on" : "off"; }
}
