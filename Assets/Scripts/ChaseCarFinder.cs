/*
 * Finds the traffic car to chase among the children of the object named TrafficCarsContainer, then
 * shows its arrow and, for most types, sets it as a map target. If no car matches, the search
 * retries every two seconds until one appears. Once a car is found, LateUpdate fails the level a
 * single time when the car's checkRespawn returns true.
 */
using UnityEngine;
using System.Collections;

public class ChaseCarFinder : MonoBehaviour
{
	private ChaseCarController car;

	public GameObject arrow;
	private bool isLevelFailed;

	Vector3 angleAdjustments;
	bool isChaseCar = false;
	bool isCarFound = false;


	void Start ()
	{

	}

	public void ChaseCarSelector(LevelHandler.VehicleType veh)
	{
		GameObject container = GameObject.Find("TrafficCarsContainer");

		if(veh == LevelHandler.VehicleType.CarGreyMercedes)
		{		
			// For this type, the first controller in the container is taken without checking its
			// vehicleType.
			car = container.transform.GetComponentInChildren<ChaseCarController>();
			car.enableArrow(true);
			isCarFound = true;
		}
		else
		{
			ChaseCarController[] cars = container.transform.GetComponentsInChildren<ChaseCarController>();
			// Cleared so the null check below can tell that no car matched.
			car = null;
			foreach(ChaseCarController controller in cars)
			{
				if (controller.vehicleType == veh) {
						car = controller;
						controller.GetComponent<TSTrafficAI> ().reservedForEventTrigger = true;
						LevelHandler.isToChaseSpecificCar = true;
						Debug.LogError ("ChaseCar: isToChaseCar from chasecar" + LevelHandler.isToChaseSpecificCar);
						Debug.LogError (controller.vehicleType + " ChaseTag: found ChaseCarSelector");
						car.enableArrow (true);
						isCarFound = true;
						if (GameObject.FindGameObjectWithTag ("EnemyStop") != null) {
							GameObject.FindGameObjectWithTag ("EnemyStop").GetComponent<MapHandler> ().EnableTarget (car.transform);
						}
						break;
				}
			}

			if (car == null) {
				// FindTargetWithDelay calls this method again, so the retry repeats every two
				// seconds until a match is found.
				StartCoroutine (FindTargetWithDelay (veh, 2f));
			}
		}	


	}

	public void SetTargetonMap(LevelHandler.VehicleType veh)
	{
		StartCoroutine (FindTargetWithDelay(veh,2f));
	}

	IEnumerator FindTargetWithDelay(LevelHandler.VehicleType veh,float t)
	{
		yield return new WaitForSeconds (t);
		Debug.LogError ("ChaseCar: inCoroutine");
		ChaseCarSelector (veh);
	}


	void LateUpdate ()
	{
		if (isCarFound) {
			if (car.checkRespawn ()) {
				if (!isLevelFailed) {
					// This flag stays set, so levelFailed runs once even though LateUpdate runs
					// every frame.
					isLevelFailed = true;
					gameObject.GetComponent<WheelControllerGenericNew> ().levelFailed (1f);
				}
			}
		}
	}


	public void DisableCarArrow()
	{
		arrow.SetActive(false);
		car.enableArrow(false);
	}

	public void ChaseCar ()
	{
		if (FindObjectOfType<MapHandler> () != null) {
			FindObjectOfType<MapHandler> ().EnableTarget (car.transform);
		}

		isChaseCar = true;
		// Uses car, so ChaseCarSelector must have found one first.
		car.StopIgnoringRespawn ();
	}

	public string getChasedCarName()
	{
		if(car)
			return car.gameObject.name;

		return null;
	}
}
