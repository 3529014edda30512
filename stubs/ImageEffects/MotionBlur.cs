// Stand-in for the MotionBlur camera image effect: nothing is rendered here, only enabled is kept.
using UnityEngine;

public class MotionBlur : MonoBehaviour { }
