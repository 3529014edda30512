/*
 * While a Police-tagged collider is inside this trigger, the static playerDetected flag is set and
 * the HUD enter button is shown. When it leaves, both are cleared.
 */
using UnityEngine;

public class PlayerDetection : MonoBehaviour {
	public static bool playerDetected = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider collisionInfo){
		if(collisionInfo.tag == "Police"){
			playerDetected = true;
			GameObject.FindWithTag("Hud").GetComponent<HUDMenuEventListner>().ShowEnterButton(true);
		}
	}
	void OnTriggerExit(Collider collisionInfo){
		if(collisionInfo.tag == "Police"){
			playerDetected = false;
			GameObject.FindWithTag("Hud").GetComponent<HUDMenuEventListner>().ShowEnterButton(false);
		}
	}
}
