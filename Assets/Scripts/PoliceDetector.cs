using UnityEngine;

/// <summary>
/// On a running driver: when the police on foot reaches the driver, the driver is down and can be
/// arrested.
/// </summary>
public class PoliceDetector : MonoBehaviour {

	void OnTriggerEnter(Collider collisionInfo) {
		if (collisionInfo.tag == "Police") {
			FindObjectOfType<DriverManager>().HitonGround();
			GameObject.FindWithTag("Hud").GetComponent<HUDMenuEventListner>().ArrestButton(true);
			gameObject.SetActive(false);
		}
	}
}
