using UnityEngine;

public class DropSpikesOnTrigger : MonoBehaviour {
	
	public HurdleDropSpikes spikes;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		// Checks the root tag, so any child collider of the Player2 object triggers it, and every
		// entry drops the spikes again.
		if(col.transform.root.tag.Equals("Player2")){
			spikes.dropSpikes();
		}
	}
}
