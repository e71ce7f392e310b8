// One test for each job of ../shared/jobs.md, then the rules the jobs rest on. Each starts from a
// clean engine, with the scripts wired as the example program wires them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (Engine.objects, PlayerPrefs, AdsManager.Instance and Scene's
/// fields), so the assembly attribute above turns off parallel runs and each test rebuilds
/// everything through Start.
/// </summary>
public class JobTests {

	/// <summary>
	/// The ad calls a failed run must produce, in this order; both P2 tests and the P3 test compare
	/// the recorded calls with it.
	/// </summary>
	static readonly string[] failureAds = { "showUnityHeyzapApplovin", "showBanner", "showNativeAds(large)" };

	static UnlockLevels menu { get { return Scene.menu; } }
	static player_health car { get { return Scene.car; } }
	static System.Collections.Generic.List<string> ads { get { return AdsManager.Instance.calls; } }

	/// <summary>A clean engine, the saved value if any, the wired scene and its first frame.</summary>
	static void Start (string key = null, int value = 0) {
		Engine.Reset ();
		ads.Clear ();
		// Set after Reset, which clears PlayerPrefs, and before Build, because AddComponent runs
		// each script's Awake at once.
		if (key != null) PlayerPrefs.SetInt (key, value);
		Scene.Build ();
		// One frame gives each enabled script on an active object its Start and its first Update.
		Engine.Run (Engine.Frame);
	}

	[Fact]
	public void M1_FirstRunSavesOneLevelAndAsksForTheBanner () {
		Start ();
		Assert.Equal (1, PlayerPrefs.GetInt ("unlockedLevels"));
		Assert.Equal ("showBanner", ads[0]);
	}

	[Theory]
	[InlineData (0)] [InlineData (1)] [InlineData (2)] [InlineData (3)] [InlineData (4)] [InlineData (5)] [InlineData (7)]
	public void M2_LevelButtonsFollowSavedProgress (int saved) {
		Start ("unlockedLevels", saved);
		// Only six unlocked buttons exist, so a saved 7 counts as 6. For example, saved 3 gives
		// count 3: unlocked buttons 0 to 2 are on, only button 2 animates, and locked buttons 2 to
		// 4 are on. Saved 0 leaves no unlocked button on and every locked one on.
		int count = Math.Min (saved, 6);
		for (int i = 0; i < 6; i++) {
			Assert.Equal (i < count, menu.buttonUnlockedLevel[i].activeSelf);
			Assert.Equal (i == count - 1, menu.buttonUnlockedLevel[i].GetComponent<Animator> ().enabled);
			if (i < 5) Assert.Equal (i >= count - 1, menu.buttonLockedLevel[i].activeSelf);
		}
	}

	[Fact]
	public void M3_PanelsSwitchAndUndoACrash () {
		Start ();
		ads.Clear ();
		// Time scale and volume are zeroed first, so the check after the click proves the button
		// sets both back to 1. The panel string reads PanelMenu, PanelSelection and PanelSetting
		// as 1 when active.
		void Click (Action button, string panels) {
			Time.timeScale = 0;
			AudioListener.volume = 0;
			button ();
			Assert.Equal ((1f, 1f), (Time.timeScale, AudioListener.volume));
			Assert.Equal (panels, string.Concat (new[] { menu.PanelMenu, menu.PanelSelection, menu.PanelSetting }.Select (p => p.activeSelf ? 1 : 0)));
		}
		Click (menu.SelectionMenu, "010");
		Click (menu.SettingMenu, "001");
		Click (menu.CrossClick, "100");
		Click (menu.SelectionMenu, "010");
		Click (menu.MainMenu, "100");
		// Ad calls are checked only after frames pass: one frame gives four hideLargeNativeAd, and
		// the next adds three showBanner.
		Engine.Run (0.02f);
		Assert.Equal (Enumerable.Repeat ("hideLargeNativeAd", 4), ads);
		Engine.Run (0.02f);
		Assert.Equal (Enumerable.Repeat ("showBanner", 3), ads.Skip (4));
	}

	[Theory]
	[InlineData (1)] [InlineData (2)] [InlineData (3)] [InlineData (4)] [InlineData (5)] [InlineData (6)]
	public void M4_PickedLevelLoadsAfterTheLoadingPanel (int level) {
		Start ();
		ads.Clear ();
		// Select_level1 to Select_level6 are found by name; the build index loaded is the picked
		// number plus one, so picking 3 loads index 4.
		typeof(UnlockLevels).GetMethod ("Select_level" + level).Invoke (menu, null);
		menu.Load_level ();
		Engine.Run (0.02f);
		Assert.Equal (new[] { "hideBanner", "hideLargeNativeAd", "hideBanner", "ShowInterstitail", "hideLargeNativeAd", "hideBanner" }, ads);
		Assert.True (menu.PanelLoading.activeSelf);
		Engine.Run (1f);
		Assert.Equal (level + 1, Application.loadedLevel);
	}

	[Fact]
	public void M4_WithNoPickLevelTwoLoadsOnlyAfterOneSecond () {
		Start ();
		menu.Load_level ();
		// 0.98 s is 49 frames, which leaves scaled time short of one second; the 50th frame
		// reaches it within Engine's epsilon.
		Engine.Run (0.98f);
		Assert.Equal (-1, Application.loadedLevel);
		Engine.Run (0.02f);
		Assert.Equal (2, Application.loadedLevel);
	}

	[Theory]
	[InlineData (1, "MissionLevel1")] [InlineData (2, "MissionLevel2")] [InlineData (3, "MissionLevel3")]
	[InlineData (-1, "MainMenu")] [InlineData (-2, "MainMenu")]
	public void M5_StoredMissionLoadsByNameOnceTheBarHasPassedItsEnd (int level, string scene) {
		Start (GameConstants.KEY_CURRENT_MISSION_LEVEL, level);
		Slider bar = menu.sliderSceneLoadingProgressBar.GetComponent<Slider> ();
		Assert.True (bar.gameObject.activeSelf);
		// At time scale 0 frames still run but scaled time stays put, and the bar must stay at
		// 0.01.
		Time.timeScale = 0;
		Engine.Run (5f);
		Assert.Equal (0.01f, bar.value);
		Time.timeScale = 1;
		// 2475 frames at scale 1 bring the bar to about 0.5; 60 more seconds must still load
		// nothing, and the name appears within 3 seconds after that.
		Engine.Run (49.5f);
		Assert.Equal (0.5f, bar.value, 3);
		Engine.Run (60f);
		Assert.Null (Application.loadedLevelName);
		Engine.Run (3f);
		Assert.Equal (scene, Application.loadedLevelName);
		// Clearing the name and running on checks that the scene is asked for only once.
		Application.loadedLevelName = null;
		Engine.Run (5f);
		Assert.Null (Application.loadedLevelName);
	}

	[Fact]
	public void M5_UnknownStoredLevelHidesTheBarAndLoadsNothing () {
		// No GameConstants mission level is 0, so nothing matches.
		Start (GameConstants.KEY_CURRENT_MISSION_LEVEL, 0);
		Engine.Run (120f);
		Assert.False (menu.sliderSceneLoadingProgressBar.activeSelf);
		Assert.Null (Application.loadedLevelName);
	}

	[Theory]
	[InlineData ("traffic", "CarColide", "CarDestroy Number1 Number3")]
	[InlineData ("Bulldozer", "BulldozerColide", "BulldozerDestroy Number1 Number3")]
	[InlineData ("Buggy", "BuggyColide", "BuggyDestroy")]
	[InlineData ("Buggy2", "Buggy2Colide", "")]
	[InlineData ("Forklift", "ForkliftColide", "ForkliftDestroy Number2 Number3")]
	[InlineData ("Forklift2", "Forklift2Colide", "")]
	[InlineData ("Sport", "SportsCarColide", "SportsCarDestroy")]
	[InlineData ("Tracter", "TrackterColide", "TrackterDestroy")]
	[InlineData ("bus", "BusColide", "BusDestroy Number2 Number3")]
	public void P1_VehicleHitCostsDamageAndExplodesAtItsCollidePoint (string tag, string colide, string hidden) {
		Start ();
		// The collide point is read by field name, so each row names the Transform whose position
		// the explosion clone must copy.
		Transform point = (Transform)typeof(player_health).GetField (colide).GetValue (car);
		point.position = new Vector3 (1, 2, 3);
		string[] before = Scene.Active ().Split (' ');
		Scene.Hit (tag);
		string[] after = Scene.Active ().Split (' ');
		// hidden lists the objects the hit turns off; the only new active object is the clone that
		// Instantiate names with (Clone).
		Assert.Equal (hidden, string.Join (" ", before.Except (after)));
		Assert.Equal (new[] { "Explosion(Clone)" }, after.Except (before));
		Assert.Equal (point.position, Engine.objects.Last ().transform.position);
		Assert.Equal ((65f, 65f), (car.max_health, car.health_slider.value));
	}

	[Fact]
	public void P1_EnvironmentAndUnknownTagsCostNothing () {
		Start ();
		string before = Scene.Active ();
		// Hit removes the other object from Engine.objects, so it never shows in Active.
		Scene.Hit ("environment");
		Scene.Hit ("tree");
		Engine.Run (0.1f);
		Assert.Equal (before, Scene.Active ());
		Assert.Equal ((100f, 100f), (car.max_health, car.health_slider.value));
	}

	[Fact]
	public void P2_ThirdHitEndsTheGame () {
		Start ();
		ads.Clear ();
		Scene.Hit ("traffic");
		Scene.Hit ("Bulldozer");
		Assert.True (car.GamePlay.activeSelf);
		Scene.Hit ("bus");
		Assert.Equal ((false, true, 0f, 1f), (car.GamePlay.activeSelf, car.GameOver.activeSelf, AudioListener.volume, Time.timeScale));
		// The failure ads and time scale 0 come only after a frame.
		Engine.Run (0.02f);
		Assert.Equal (failureAds, ads);
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void P2_HitAfterGameOverEndsItAgain () {
		// Reuses the ended game, then restores the panels to check that one more hit ends the game
		// again.
		P2_ThirdHitEndsTheGame ();
		ads.Clear ();
		car.GameOver.SetActive (false);
		car.GamePlay.SetActive (true);
		Scene.Hit ("Sport");
		Engine.Run (0.02f);
		Assert.Equal (failureAds, ads);
		Assert.Equal ((false, true), (car.GamePlay.activeSelf, car.GameOver.activeSelf));
	}

	[Fact]
	public void P3_CrashIntoSurroundingsStopsCameraThenController () {
		Start ();
		ads.Clear ();
		// The crash ends the run in stages: time scale 0.8 and volume 0 at once, GameOver and the
		// ads after a frame, the camera off by 0.3 s of frames, the controller off by 0.52 s, and
		// health left at 100.
		Scene.Hit ("EnviroDestroy");
		Assert.Equal ((0.8f, 0f, false), (Time.timeScale, AudioListener.volume, car.GameOver.activeSelf));
		Engine.Run (0.02f);
		Assert.True (car.GameOver.activeSelf);
		Assert.Equal (failureAds, ads);
		Engine.Run (0.28f);
		Assert.Equal ((false, true), (RCCCarCamera.instance.enabled, RCCCarControllerV2.instance.enabled));
		Engine.Run (0.22f);
		Assert.False (RCCCarControllerV2.instance.enabled);
		Assert.Equal (100f, car.max_health);
	}
}
