/*
 * Runs the main menu and the level-selection screen. Awake seeds a saved unlock count, and Start
 * reads it to show or hide the paired locked and unlocked buttons for six levels. Button handlers
 * switch panels, record a build index and load it. Start also reads the saved mission level; when
 * that level maps to a scene name, a progress slider fills over time and Update then loads the
 * scene asynchronously. The flags startLoading and isLoading hand control from the slider
 * coroutine to Update, so that load starts once. Ad calls are spread across the handlers, and
 * several are deferred with Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class UnlockLevels : MonoBehaviour {

	/// <summary>
	/// Start reads indices 0 to 4, so this array needs at least five entries or an
	/// IndexOutOfRangeException is thrown.
	/// </summary>
	public GameObject[] buttonLockedLevel;
	/// <summary>
	/// Start reads indices 0 to 5, so six entries are needed; the entry at the highest unlocked
	/// index also gets its Animator enabled.
	/// </summary>
	public GameObject[] buttonUnlockedLevel;

	public GameObject PanelMenu;
	public GameObject PanelSelection;
	public GameObject PanelSetting;

	public GameObject PanelLoading;
	/// <summary>
	/// Set by loadingdelay when MoveSlider finishes; Update starts the scene load once this is true
	/// and isLoading is false.
	/// </summary>
	private bool startLoading = false;
	/// <summary>
	/// Flipped by Update before it starts LoadLevelByName, so the load is started only once;
	/// InitializeLoading resets it to false.
	/// </summary>
	private bool isLoading = false;
	private AsyncOperation asyncLoadLevel;
	public GameObject textLoading;

	public GameObject sliderSceneLoadingProgressBar;
	private Slider sliderLoadingProgressBar;

	/// <summary>
	/// Overwritten in Start from PlayerPrefs; GetInt returns 0 when the key is absent.
	/// </summary>
	private int currentMissionLevel = 1;
	/// <summary>
	/// Build index loaded by loadlevelPanel. Start and Select_level1 set it to 2, and each
	/// Select_levelN sets N+1, so level 6 loads index 7.
	/// </summary>
	private int levelBuildIndex = 1;
	/// <summary>
	/// Scene name used by LoadLevelByName; Start sets the main-menu name before InitializeLoading
	/// may replace it.
	/// </summary>
	private string levelNameToLoad;

	/// <summary>
	/// The banner is requested through Invoke with zero delay, so it runs on a later frame rather
	/// than inside Awake. A fresh install gets unlockedLevels = 1 here, before Start reads it, so
	/// only the first level is offered.
	/// </summary>
	void Awake(){
		Invoke ("ShowBannerAds",0f);
		if (!PlayerPrefs.HasKey("unlockedLevels")){
			PlayerPrefs.SetInt("unlockedLevels", 1);
		}
	}

	/// <summary>
	/// Both menu levels map to the main-menu scene. An unmatched value returns before the slider is
	/// shown, so no coroutine starts and nothing loads through this path.
	/// </summary>
	private void InitializeLoading(int missionLevel){

		if(GameConstants.MISSION_LEVEL_MAIN_MENU == missionLevel || GameConstants.MISSION_LEVEL_MISSION_LEVELS_MENU == missionLevel){
			levelNameToLoad = GameConstants.LEVEL_NAME_MAIN_MENU;
		}
		else if(GameConstants.MISSION_LEVEL_1 == missionLevel){
			levelNameToLoad = GameConstants.LEVEL_NAME_MISSION_LEVEL_1;
		}
		else if(GameConstants.MISSION_LEVEL_2 == missionLevel){
			levelNameToLoad = GameConstants.LEVEL_NAME_MISSION_LEVEL_2;
		}
		else if(GameConstants.MISSION_LEVEL_3 == missionLevel){
			levelNameToLoad = GameConstants.LEVEL_NAME_MISSION_LEVEL_3;
		}
		else{
			return;
		}

		// MoveSlider writes to sliderLoadingProgressBar on its first step, which runs inside
		// StartCoroutine, so Start must cache the Slider before calling this.
		sliderSceneLoadingProgressBar.SetActive(true);
		StartCoroutine ("MoveSlider");
		isLoading = false;

	}

	/// <summary>
	/// Polls every frame until MoveSlider has set startLoading; isLoading is set first, so later
	/// frames skip the start.
	/// </summary>
	void Update (){

		if (startLoading && !isLoading)
		{
			isLoading = true;
			StartCoroutine("LoadLevelByName");
		}
	}


	void loadingdelay(){
		startLoading = true;
	}


	/// <summary>
	/// Adds 0.01 per second of scaled time until progress reaches 1.11, about 111 steps, so the
	/// load begins roughly 111 seconds after Start. Values above the slider's maximum are clamped
	/// by the Slider. Under Time.timeScale 0, WaitForSeconds does not elapse and the loop waits.
	/// </summary>
	IEnumerator MoveSlider(){

		float progress = 0;
		
		while (progress < 1.11f) {
			progress += 0.01f;
			sliderLoadingProgressBar.value = progress;
			yield return new WaitForSeconds (1f);
		}

		loadingdelay ();
	}


	/// <summary>
	/// Loads by scene name; yielding the AsyncOperation resumes this coroutine only after the load
	/// has completed.
	/// </summary>
	IEnumerator LoadLevelByName() {

		asyncLoadLevel = Application.LoadLevelAsync(levelNameToLoad);
		yield return asyncLoadLevel;
	}


	void ShowInterstitial(){
		AdsManager.Instance.ShowInterstitail ();
	}

	void ShowLevelSelectionAd(){
		AdsManager.Instance.showBanner ();
	}

	/// <summary>
	/// Loads synchronously by build index, unlike the name-based async path; Load_level reaches it
	/// after a one-second delay.
	/// </summary>
	public void loadlevelPanel(){
		Application.LoadLevel (levelBuildIndex);
	}

	/// <summary>
	/// Invoked 0.02 s into Load_level, after the interstitial call; it clears the banner and the
	/// large native ad while the panel shows.
	/// </summary>
	public void ShowPanelLoading(){
		PanelLoading.SetActive (true);
		AdsManager.Instance.hideLargeNativeAd ();
		AdsManager.Instance.hideBanner ();

			}
	

	/// <summary>
	/// Order matters here: the slider is hidden and its Slider component cached before
	/// InitializeLoading, which may show it again and start MoveSlider.
	/// </summary>
	void Start () {

		startLoading = false;
		sliderSceneLoadingProgressBar.SetActive (false);
		levelNameToLoad = GameConstants.LEVEL_NAME_MAIN_MENU;
		sliderLoadingProgressBar = sliderSceneLoadingProgressBar.GetComponent<Slider> ();
		currentMissionLevel = PlayerPrefs.GetInt (GameConstants.KEY_CURRENT_MISSION_LEVEL);
		InitializeLoading (currentMissionLevel);

		// For an unlock count n from 1 to 5, unlocked buttons 0 to n-1 are shown and locked
		// buttons 0 to n-2 hidden. Button n-1 gets its Animator enabled while its locked button
		// stays active, and every later index shows only its locked button. A count of 0 or below
		// matches no branch and leaves the buttons as placed in the scene.
		if (PlayerPrefs.GetInt ("unlockedLevels") == 1) {

								// Unity's bool conversion on GameObject skips unassigned or
								// destroyed entries, but indexing past the array end still throws.
								if (buttonLockedLevel[0]) {
									buttonLockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
									buttonUnlockedLevel [0].GetComponent<Animator> ().enabled = true;

								
					}

				if (buttonUnlockedLevel[1]) {
					buttonUnlockedLevel [1].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (true);
				}


				if (buttonUnlockedLevel[2]) {
					buttonUnlockedLevel [2].SetActive (false);
				}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (true);
				}

				if (buttonUnlockedLevel[3]) {
					buttonUnlockedLevel [3].SetActive (false);
				}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (true);
				}

				if (buttonUnlockedLevel[4]) {
					buttonUnlockedLevel [4].SetActive (false);
				}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (true);
				}

				if (buttonUnlockedLevel[5]) {
					buttonUnlockedLevel [5].SetActive (false);
				}
		}

		 else if (PlayerPrefs.GetInt ("unlockedLevels") == 2) {

								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[1]) {
									buttonUnlockedLevel [1].SetActive (true);
									buttonUnlockedLevel [1].GetComponent<Animator> ().enabled = true;
				}
				if (buttonLockedLevel[0]) {
					buttonLockedLevel [0].SetActive (false);
				}
				if (buttonUnlockedLevel[2]) {
					buttonUnlockedLevel [2].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (true);
				}

				if (buttonUnlockedLevel[3]) {
					buttonUnlockedLevel [3].SetActive (false);
				}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (true);
				}

				if (buttonUnlockedLevel[4]) {
					buttonUnlockedLevel [4].SetActive (false);
				}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (true);
				}

				if (buttonUnlockedLevel[5]) {
					buttonUnlockedLevel [5].SetActive (false);
				}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (true);
				}

		}

		 else if (PlayerPrefs.GetInt ("unlockedLevels") == 3) {

								// Example with n = 3: unlocked 0 to 2 are shown and 2 is animated,
								// locked 0 and 1 are hidden, and locked 2 to 4 stay active.
								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[1]) {
									buttonUnlockedLevel [1].SetActive (true);
								}
				if (buttonLockedLevel[0]) {
					buttonLockedLevel [0].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (false);
				}

				if (buttonUnlockedLevel[2]) {
					buttonUnlockedLevel [2].SetActive (true);
					buttonUnlockedLevel [2].GetComponent<Animator> ().enabled = true;
				}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (true);
				}

				if (buttonUnlockedLevel[3]) {
					buttonUnlockedLevel [3].SetActive (false);
				}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (true);
				}

				if (buttonUnlockedLevel[4]) {
					buttonUnlockedLevel [4].SetActive (false);
				}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (true);
				}

				if (buttonUnlockedLevel[5]) {
					buttonUnlockedLevel [5].SetActive (false);
				}
		}

		 else if (PlayerPrefs.GetInt ("unlockedLevels") == 4) {

								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[1]) {
									buttonUnlockedLevel [1].SetActive (true);
								}
				if (buttonLockedLevel[0]) {
					buttonLockedLevel [0].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (false);
				}

				if (buttonUnlockedLevel[2]) {
							buttonUnlockedLevel [2].SetActive (true);
				}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (false);
				}

				if (buttonUnlockedLevel[3]) {
									buttonUnlockedLevel [3].SetActive (true);
									buttonUnlockedLevel [3].GetComponent<Animator> ().enabled = true;
								}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (true);
				}

				if (buttonUnlockedLevel[4]) {
					buttonUnlockedLevel [4].SetActive (false);
				}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (true);
				}

				if (buttonUnlockedLevel[5]) {
					buttonUnlockedLevel [5].SetActive (false);
				}
		}
		 else if (PlayerPrefs.GetInt ("unlockedLevels") == 5) {

								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[1]) {
									buttonUnlockedLevel [1].SetActive (true);
								}
				if (buttonLockedLevel[0]) {
					buttonLockedLevel [0].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (false);
				}

				if (buttonUnlockedLevel[2]) {
									buttonUnlockedLevel [2].SetActive (true);
								}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (false);
				}

				if (buttonUnlockedLevel[3]) {
									buttonUnlockedLevel [3].SetActive (true);
								}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (false);
				}

				if (buttonUnlockedLevel[4]) {
									buttonUnlockedLevel [4].SetActive (true);
									buttonUnlockedLevel [4].GetComponent<Animator> ().enabled = true;
								}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (true);
				}

				if (buttonUnlockedLevel[5]) {
					buttonUnlockedLevel [5].SetActive (false);
				}
		}
		 else if (PlayerPrefs.GetInt ("unlockedLevels") >= 6) {

								// Any count of 6 or more shows all six unlocked buttons, hides all
								// five locked ones and animates the last button.
								if (buttonUnlockedLevel[0]) {
									buttonUnlockedLevel [0].SetActive (true);
								}

								if (buttonUnlockedLevel[1]) {
									buttonUnlockedLevel [1].SetActive (true);
								}
				if (buttonLockedLevel[0]) {
					buttonLockedLevel [0].SetActive (false);
				}
				if (buttonLockedLevel[1]) {
					buttonLockedLevel [1].SetActive (false);
				}

				if (buttonUnlockedLevel[2]) {
									buttonUnlockedLevel [2].SetActive (true);
								}
				if (buttonLockedLevel[2]) {
					buttonLockedLevel [2].SetActive (false);
				}

				if (buttonUnlockedLevel[3]) {
									buttonUnlockedLevel [3].SetActive (true);
								}
				if (buttonLockedLevel[3]) {
					buttonLockedLevel [3].SetActive (false);
				}

				if (buttonUnlockedLevel[4]) {
									buttonUnlockedLevel [4].SetActive (true);
								}
				if (buttonLockedLevel[4]) {
					buttonLockedLevel [4].SetActive (false);
				}

				if (buttonUnlockedLevel[5]) {
									buttonUnlockedLevel [5].SetActive (true);
									buttonUnlockedLevel [5].GetComponent<Animator> ().enabled = true;
								}
		}
		// Defaults the selection to level 1's build index, so Load_level works without a prior
		// Select_level call.
		levelBuildIndex = 2;
		Invoke ("hideBannerAd",0f);
	}
	/// <summary>
	/// Each Select_levelN only records a build index and hides the banner; nothing loads until
	/// Load_level is called.
	/// </summary>
	public void Select_level1(){
		levelBuildIndex = 2;
		Invoke ("hideBannerAd",0f);

	}
	public void Select_level2(){
		levelBuildIndex = 3;
		Invoke ("hideBannerAd",0f);
		
	}
	public void Select_level3(){
		levelBuildIndex = 4;
		Invoke ("hideBannerAd",0f);
		
	}
	public void Select_level4(){
		levelBuildIndex = 5;
		Invoke ("hideBannerAd",0f);
		
	}
	public void Select_level5(){
		levelBuildIndex = 6;
		Invoke ("hideBannerAd",0f);
		
	}
	public void Select_level6(){
		levelBuildIndex = 7;
		Invoke ("hideBannerAd",0f);
		
	}
	public void hideBannerAd(){
		AdsManager.Instance.hideBanner ();
	}

	public void hideBannerAndLargeAd(){
		AdsManager.Instance.hideLargeNativeAd ();
		AdsManager.Instance.hideBanner ();
	}
	void ShowBannerAds(){
		AdsManager.Instance.showBanner ();
	}

	/// <summary>
	/// Schedules the load sequence: ad cleanup and the interstitial at once, the loading panel
	/// after 0.02 s and the synchronous load after 1 s. Invoke delays run in scaled time, so the
	/// sequence relies on Time.timeScale being above 0, which the panel handlers set to 1.
	/// </summary>
	public void Load_level(){
		Invoke ("hideBannerAndLargeAd", 0f);
		Invoke ("ShowInterstitial",0f);
		Invoke ("ShowPanelLoading",0.02f);
		Invoke ("loadlevelPanel",1f);
	}

	/// <summary>
	/// Each panel handler restores full volume and Time.timeScale 1, undoing a muted or frozen
	/// state so menu Invokes and coroutines run again.
	/// </summary>
	public void MainMenu(){
		AudioListener.volume = 1f;
		PanelMenu.SetActive (true);
		PanelSelection.SetActive (false);
		Time.timeScale =1;
		AdsManager.Instance.hideLargeNativeAd ();	
	}
	public void SelectionMenu(){
		AudioListener.volume = 1f;
		PanelMenu.SetActive (false);
		PanelSelection.SetActive (true);
		Time.timeScale =1;
		// The banner is requested 0.03 s later, after the large native ad is hidden at the end of
		// this call.
		Invoke ("ShowLevelSelectionAd", 0.03f);
		AdsManager.Instance.hideLargeNativeAd ();	
	}
	public void SettingMenu(){
		AudioListener.volume = 1f;
		PanelMenu.SetActive (false);
		PanelSelection.SetActive (false);
		PanelSetting.SetActive (true);
		Time.timeScale =1;
		Invoke ("ShowLevelSelectionAd", 0.03f);
		AdsManager.Instance.hideLargeNativeAd ();	
	}
	/// <summary>
	/// Returns to the main panel from either the selection or the settings panel, without touching
	/// ads.
	/// </summary>
	public void CrossClick(){
		AudioListener.volume = 1f;
		PanelMenu.SetActive (true);
		PanelSelection.SetActive (false);
		PanelSetting.SetActive (false);
		Time.timeScale =1;
	}


}
