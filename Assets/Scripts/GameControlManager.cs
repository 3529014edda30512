/*
 * On scene start, allows racing, turns sound back on if audio was marked disabled, and shows the
 * input controls that match the stored control mode.
 */
using UnityEngine;

public class GameControlManager : MonoBehaviour {

	public GameObject steering;
	public GameObject[] buttons;
	// Use this for initialization

	void Start () {
		IRDSStatistics.SetCanRace(true);
		SetControls();
		if(UserPrefs.isAudioDisabled){
			UserPrefs.isSound = true;
			UserPrefs.isAudioDisabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void SetControls(){
		// Mode 0 shows steering only, mode 1 hides both steering and buttons, and mode 2 shows
		// buttons only. Any other value changes nothing.
		switch(UserPrefs.accelerometerFactor){
			case 0:
				steering.SetActive(true);
				foreach(GameObject obj in buttons){
					obj.SetActive(false);
				}
				break;
			case 1:
				steering.SetActive(false);
				foreach(GameObject obj in buttons){
					obj.SetActive(false);
				}
				break;
			case 2:
				steering.SetActive(false);
				foreach(GameObject obj in buttons){
					obj.SetActive(true);
				}
				break;
			default:
			
				break;
		}
	}
}
