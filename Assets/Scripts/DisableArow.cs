using UnityEngine;

public class DisableArow : MonoBehaviour {
	
	public bool autoDisable;
	// Use this for initialization

	void OnEnable () {
		// Runs on every enable, so each re-show hides the arrow again 6 s later.
		if(autoDisable){
			Invoke ("disableArow",6f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Public so other scripts can hide the arrow before the timer fires.
	/// </summary>
	public void disableArow(){
		this.gameObject.SetActive(false);
	}
}
