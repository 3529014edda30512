using UnityEngine;

/// <summary>
/// Disabled on the player's car; enabling it blows the car up and fails the level.
/// </summary>
public class CarBlast : MonoBehaviour {

	public GameObject explosion;

	void OnEnable () {
		Instantiate(explosion, transform.position, Quaternion.identity);
		GetComponent<WheelControllerGenericNew>().levelFailed(1f);
	}
}
