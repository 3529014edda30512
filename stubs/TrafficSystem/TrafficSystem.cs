// Stand-in for the traffic system plug-in: a traffic car that drives, stops and is put back near
// the camera, its AI's reservation flag, and the spawner that keeps a number of cars in play.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
	public bool reservedForEventTrigger;
}

public class TSSimpleCar : MonoBehaviour
{
	public float speed = 8f;
	public float respawnDistance = 150f;
	public bool stopCar;
	public bool isStoppedBefore;
	public bool isRespawned;
	/// <summary>True until the chase starts, so a respawn before it does not count.</summary>
	public bool isRespawnedIgnore = true;

	void FixedUpdate()
	{
		if (!stopCar) {
			transform.position += transform.forward * (speed * Time.deltaTime);
		}
		Camera cam = Camera.main;
		if (cam && Vector3.Distance(transform.position, cam.transform.position) > respawnDistance) {
			Vector3 ahead = cam.transform.position + cam.transform.forward * (respawnDistance / 2f);
			transform.position = new Vector3(ahead.x, transform.position.y, ahead.z);
			if (!isRespawnedIgnore) {
				isRespawned = true;
			}
		}
	}
}

public class TSTrafficSpawner : MonoBehaviour
{
	public int amount = 3;
	public int totalAmountOfCars = 3;

	/// <summary>The first amount child cars are in play, the rest are parked.</summary>
	void Update()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(i < amount);
		}
	}
}
