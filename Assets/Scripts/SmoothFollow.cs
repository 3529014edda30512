using UnityEngine;

/// <summary>
/// On the main camera: follows the target from behind at a distance and height, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public float distance = 8f;
	public float height = 3f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float bridgeHeight = 1.5f;
	// The nine camera angles, as distance and height pairs.
	public float[] angleDistances = { 8f, 10f, 12f, 6f, 8f, 10f, 14f, 16f, 5f };
	public float[] angleHeights = { 3f, 4f, 5f, 2f, 6f, 8f, 6f, 9f, 1.5f };

	// Set while the car is on a bridge, so the camera keeps the bridge height.
	public static bool bridgeCollider;

	bool isLoopCam;

	void Start () {
		bridgeCollider = false;
	}

	public void SetCameraAngle(int angle) {
		distance = angleDistances[angle - 1];
		height = angleHeights[angle - 1];
	}

	/// <summary>
	/// While on, the camera holds where it is and only keeps looking at the car.
	/// </summary>
	public void EnableLoopCam(bool enable) {
		isLoopCam = enable;
	}

	void LateUpdate () {
		if (!target) {
			return;
		}
		if (!isLoopCam) {
			float wantedHeight = target.position.y + (bridgeCollider ? bridgeHeight : height);
			float currentHeight = Mathf.Lerp(transform.position.y, wantedHeight, heightDamping * Time.deltaTime);
			float currentAngle = Mathf.LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
			Vector3 position = target.position - Quaternion.Euler(0, currentAngle, 0) * Vector3.forward * distance;
			position.y = currentHeight;
			transform.position = position;
		}
		transform.LookAt(target);
	}
}
