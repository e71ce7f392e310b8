/*
 * Tracks the player vehicle's health from collisions and ends the run when health runs out or a
 * fatal tag is hit. OnCollisionEnter branches on the other object's tag. Most vehicle tags spawn
 * an explosion at a matching Transform, subtract damage, deactivate that vehicle's object and
 * sometimes change which of three number objects is shown. After that the health slider is
 * updated. At zero or below, the gameplay view is hidden, the game-over panel shown, sound muted
 * and time frozen. Helper methods run through Invoke so their steps can be spaced in time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class player_health : MonoBehaviour {
	
	public Slider health_slider;

	public GameObject GameOver;
	public GameObject Explosion;
	public GameObject CarDestroy;
	public GameObject BulldozerDestroy;
	public GameObject BuggyDestroy;
	public GameObject BuggyDestroy2;
	public GameObject ForkliftDestroy;
	public GameObject Forklift2Destroy;
	public GameObject SportsCarDestroy;
	public GameObject TrackterDestroy;
	public GameObject BusDestroy;
	public GameObject EnvironmentDestroy1;
	public GameObject EnvironmentDestroy2;
	public GameObject EnvironmentDestroy3;
	public GameObject EnvironmentDestroy4;
	public GameObject EnvironmentDestroy5;

	public GameObject Environment;
	public GameObject GamePlay;
	public GameObject HealthRefill;

	public Transform CarColide;
	public Transform BulldozerColide;
	public Transform BuggyColide;
	public Transform Buggy2Colide;
	public Transform ForkliftColide;
	public Transform Forklift2Colide;
	public Transform SportsCarColide;
	public Transform TrackterColide;
	public Transform BusColide;

	public GameObject Number1;
	public GameObject Number2;
	public GameObject Number3;

	/// <summary>
	/// Holds current health despite its name. It starts at 100 and loses damage (35) per damaging
	/// hit, giving 100, 65, 30 and then -5, so the third hit ends the run.
	/// </summary>
	public float max_health = 100f;
	public float damage	=35f;


	void Start () {
	
	}

	void ShowPanelFailedAds(){
		AdsManager.Instance.showUnityHeyzapApplovin ();
		AdsManager.Instance.showBanner ();
		AdsManager.Instance.showNativeAds ("large");
	}

	/// <summary>
	/// Invoked 0.01 s after an EnviroDestroy hit; it shows only the game-over panel and leaves
	/// GamePlay active.
	/// </summary>
	void FailedMission(){
		GameOver.SetActive (true);
	}

	void StopRCCCarCamera(){
		RCCCarCamera.instance.enabled = false;
	}
	void StopRCCCarControllerV2(){
		RCCCarControllerV2.instance.enabled = false;
	}
	void Gameplayes(){
		GamePlay.SetActive (false);
	}

	/// <summary>
	/// Stops scaled time, so pending Invoke delays and physics updates stop with it.
	/// </summary>
	void FreezeTime(){
		Time.timeScale = 0;
	}
	
	void OnCollisionEnter(Collision col) {
		// The environment tag matches first and does nothing, so those contacts only refresh the
		// slider and repeat the health check below.
		if (col.gameObject.tag == "environment") {
				} else if (col.gameObject.tag == "traffic") {
						Instantiate (Explosion, CarColide.position, Quaternion.identity);
						max_health = max_health - damage;
			CarDestroy.SetActive(false);
			// Traffic and Bulldozer hits leave only Number2 shown, Forklift and bus hits leave
			// only Number1 shown, and other tags leave the number objects unchanged.
			Number1.SetActive(false);
			Number2.SetActive(true);
			Number3.SetActive(false);

				} else if (col.gameObject.tag == "Bulldozer") {
						Instantiate (Explosion, BulldozerColide.position, Quaternion.identity);
						max_health = max_health - damage;
			BulldozerDestroy.SetActive(false);
			Number1.SetActive(false);
			Number2.SetActive(true);
			Number3.SetActive(false);

				} else if (col.gameObject.tag == "Buggy") {
						Instantiate (Explosion, BuggyColide.position, Quaternion.identity);
						max_health = max_health - damage;
			BuggyDestroy.SetActive(false);

				} else if (col.gameObject.tag == "Buggy2") {
						// Buggy2 and Forklift2 hits cost health and spawn an explosion but
						// deactivate no object.
						Instantiate (Explosion, Buggy2Colide.position, Quaternion.identity);
						max_health = max_health - damage;

						} else if (col.gameObject.tag == "Forklift") {
						Instantiate (Explosion, ForkliftColide.position, Quaternion.identity);
						max_health = max_health - damage;
			ForkliftDestroy.SetActive(false);
			Number1.SetActive(true);
			Number2.SetActive(false);
			Number3.SetActive(false);

						} else if (col.gameObject.tag == "Forklift2") {
						Instantiate (Explosion, Forklift2Colide.position, Quaternion.identity);
						max_health = max_health - damage;

						} else if (col.gameObject.tag == "Sport") {
						Instantiate (Explosion, SportsCarColide.position, Quaternion.identity);
						max_health = max_health - damage;
			SportsCarDestroy.SetActive(false);

				} else if (col.gameObject.tag == "Tracter") {
						Instantiate (Explosion, TrackterColide.position, Quaternion.identity);
						max_health = max_health - damage;
			TrackterDestroy.SetActive(false);

						
				} else if (col.gameObject.tag == "bus") {
						Instantiate (Explosion, BusColide.position, Quaternion.identity);
						max_health = max_health - damage;
			BusDestroy.SetActive(false);
			Number1.SetActive(true);
			Number2.SetActive(false);
			Number3.SetActive(false);

				} else if (col.gameObject.tag == "EnviroDestroy") {
						// A fatal contact that does not reduce health. The fail steps run at
						// timeScale 0.8, so the camera and controller are disabled after 0.2 and
						// 0.4 s of game time, about 0.25 and 0.5 s of real time, and time is not
						// frozen.
						Time.timeScale = 0.8f;
						Invoke ("FailedMission", 0.01f);
						Invoke ("ShowPanelFailedAds", 0f);
						AudioListener.volume = 0f;
						Invoke ("StopRCCCarCamera", 0.2f);
						Invoke ("StopRCCCarControllerV2", 0.4f);


				}
		// Unity's null check skips an unassigned slider; negative health is clamped by the Slider
		// to its minimum.
		if (health_slider) {
			health_slider.value = max_health;

				}

				
		// Checked after every collision. FreezeTime is deferred 0.02 s of game time, while hiding
		// gameplay, showing the game-over panel and muting take effect at once.
		if (max_health <= 0) {
			Invoke ("ShowPanelFailedAds", 0f);
				GamePlay.SetActive (false);
						GameOver.SetActive (true);
			AudioListener.volume = 0f;
						Invoke ("FreezeTime", 0.02f);
						
				}
		
		
		
	}
	
	





}
