/*
 * Shows or hides this car's arrow, reserving the car for an event trigger while shown, and reads
 * or clears respawn flags on its car component.
 */
using UnityEngine;

public class ChaseCarController : MonoBehaviour 
{
	public GameObject arrow;
	
	public LevelHandler.VehicleType vehicleType;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void enableArrow(bool status)
	{
		arrow.SetActive(status);
		// The one flag sets both, so the arrow is visible exactly while the car is reserved.
		gameObject.GetComponent<TSTrafficAI>().reservedForEventTrigger = status;
	}

	public bool checkRespawn()
	{
		return this.GetComponent<TSSimpleCar>().isRespawned;
	}

	public void StopIgnoringRespawn()
	{
		this.GetComponent<TSSimpleCar>().isRespawnedIgnore = false;

	}
}
