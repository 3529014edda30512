using UnityEngine;

/// <summary>
/// A trigger at the police car's front: a traffic car entering it offers the stop button for that
/// car, and leaving withdraws it.
/// </summary>
public class FrontSideCollision : MonoBehaviour {
	void OnTriggerEnter(Collider collisionInfo){
		TSSimpleCar trafficCar = collisionInfo.GetComponent<TSSimpleCar>();
		if(trafficCar){
			GameObject.FindWithTag("Hud").GetComponent<HUDMenuEventListner>().EnableStopCarButton(true, trafficCar);
		}
	}
	void OnTriggerExit(Collider collisionInfo){
		if(collisionInfo.GetComponent<TSSimpleCar>()){
			GameObject.FindWithTag("Hud").GetComponent<HUDMenuEventListner>().EnableStopCarButton(false);
		}
	}
}
