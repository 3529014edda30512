using UnityEngine;

/// <summary>
/// The on-screen steering wheel: dragging turns it, letting go springs it back to the centre.
/// </summary>
public class SteeringWheel : MonoBehaviour {

	public float maximumAngle = 200f;
	public float releaseSpeed = 400f;

	float angle;
	bool isHeld;

	void OnPress(bool isDown) {
		isHeld = isDown;
	}

	void OnDrag(Vector2 delta) {
		angle = Mathf.Clamp(angle + delta.x, -maximumAngle, maximumAngle);
	}

	void Update () {
		if (!isHeld) {
			angle = Mathf.MoveTowards(angle, 0, releaseSpeed * Time.deltaTime);
		}
		transform.localEulerAngles = new Vector3(0, 0, -angle);
	}

	/// <summary>
	/// -1 (full left) to 1 (full right).
	/// </summary>
	public float GetInput() {
		return angle / maximumAngle;
	}
}
