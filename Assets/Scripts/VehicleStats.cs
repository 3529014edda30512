/*
 * Has no members; LevelScene adds it to the police car as a bare component.
 */
using UnityEngine;

public class VehicleStats : MonoBehaviour {
}
