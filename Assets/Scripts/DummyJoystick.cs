/*
 * Stays active only in episode 1 level 1, and hides itself after the mouse button has been down on
 * two frames, which need not be consecutive.
 */
using UnityEngine;

public class DummyJoystick : MonoBehaviour {

	int count;
	void Start () {
		if(UserPrefs.currentEpisode != 1 || UserPrefs.currentLevel != 1){
			this.gameObject.SetActive(false);
		}
	}
	void Update () {
		if(Input.GetMouseButton(0)){
			count +=1;
			if(count >= 2){
				this.gameObject.SetActive(false);
			}
		}
	}
}
