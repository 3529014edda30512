// Stand-in for the vehicle physics plug-in: the player car's drive, fed by the HUD's static inputs,
// and the camera's reset of the car.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
	public bool brake;
	public float power = 10f;
	public float maxSpeed = 40f;
	public float brakePower = 20f;
	public float turnRate = 60f;

	/// <summary>Pushes the car along its heading, turns it by the steer value as it moves, and slows it to a stop while braking.</summary>
	void FixedUpdate()
	{
		Rigidbody body = GetComponent<Rigidbody>();
		float speed = Vector3.Dot(body.velocity, transform.forward);
		if (brake || HUDMenuEventListner.isBrakePressed) {
			speed = Mathf.MoveTowards(speed, 0f, brakePower * Time.deltaTime);
		} else {
			float throttle = Mathf.Clamp01(HUDMenuEventListner.accelPressedTime) - Mathf.Clamp01(HUDMenuEventListner.reversePressedTime);
			// Past a limit, only the throttle that pushes further past it is blocked.
			if ((speed < maxSpeed || throttle < 0f) && (speed > -maxSpeed / 2f || throttle > 0f)) {
				speed += throttle * power * Time.deltaTime;
			}
		}
		float steer = Mathf.Clamp(HUDMenuEventListner.steerPressedTime, -1f, 1f);
		transform.rotation = Quaternion.Euler(0f, steer * turnRate * Time.deltaTime * Mathf.Clamp(speed / 10f, -1f, 1f), 0f) * transform.rotation;
		body.velocity = transform.forward * speed + Vector3.up * body.velocity.y;
	}
}

public class VehicleCamera : MonoBehaviour
{
	public Transform target;

	/// <summary>Sets the car upright, keeping its heading, and stills it.</summary>
	public void RestCar()
	{
		target.rotation = Quaternion.Euler(0f, target.eulerAngles.y, 0f);
		target.GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
