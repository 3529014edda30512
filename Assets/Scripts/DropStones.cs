using UnityEngine;

public class DropStones : MonoBehaviour {
	
	public GameObject obj;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		if(col.transform.root.tag.Equals("Player2")){
			// obj must have a Rigidbody; it falls only once the player enters.
			obj.GetComponent<Rigidbody>().isKinematic = false;
			obj.GetComponent<Rigidbody>().useGravity = true;
		}
	}
}
