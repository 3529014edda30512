using UnityEngine;

/// <summary>
/// Spikes held over the road; they fall when dropped.
/// </summary>
public class HurdleDropSpikes : MonoBehaviour {

	public void dropSpikes() {
		GetComponent<Rigidbody>().isKinematic = false;
		GetComponent<Rigidbody>().useGravity = true;
	}
}
