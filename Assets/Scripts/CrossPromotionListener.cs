/*
 * Opens the URL stored under the key "promotion0_click_url" when the object named Prom1 is
 * clicked, and logs that URL as an error first.
 */
using UnityEngine;
using CustomCrossPromotions;

public class CrossPromotionListener : MonoBehaviour {

	void Start(){}
	// Update is called once per frame
	void Update () {
	
	}
	void OnClick(){
		if(gameObject.name.Equals("Prom1")){
			Debug.LogError(CustomPlayerPrefs.GetString("promotion"+0+"_click_url"));
			Application.OpenURL(CustomPlayerPrefs.GetString("promotion"+0+"_click_url"));
		}
	}
}
