// Stand-ins for the car camera and the car controller of a car-controller package that is not to
// be had here. They drive nothing: each sets its static instance when it wakes, and player_health
// turns its enabled off.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour {

	public static RCCCarCamera instance;

	void Awake () { instance = this; }
}

public class RCCCarControllerV2 : MonoBehaviour {

	public static RCCCarControllerV2 instance;

	void Awake () { instance = this; }
}
