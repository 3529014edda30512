using UnityEngine;

/// <summary>
/// The map's target marker, which follows the car it is given.
/// </summary>
public class MapHandler : MonoBehaviour {

	public GameObject targetMarker;
	Transform target;

	public void EnableTarget(Transform target) {
		this.target = target;
		targetMarker.SetActive(true);
	}

	void LateUpdate () {
		if (target) {
			targetMarker.transform.position = target.position;
		}
	}
}
