using UnityEngine;

public class DestroyTimer : MonoBehaviour {
	
	public float timer;
	
	void Start () {
		// Removes the whole GameObject, not just this component, timer seconds after Start.
		Invoke("destroyObject",timer);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void destroyObject(){
		Destroy(this.gameObject);
	}
}
