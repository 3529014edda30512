using UnityEngine;

public class SetRandomCarPosition : MonoBehaviour {
	public GameObject[]	 carPositions;
	// Use this for initialization
	void Start () {
		enableCarPosition();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void enableCarPosition(){
		// Activates exactly one random entry; an empty array throws.
		carPositions[Random.Range(0,carPositions.Length)].SetActive(true);
	}
}
