using UnityEngine;

public class EnableHelpCamera : MonoBehaviour {
	
	public GameObject child;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Lets other scripts show or hide the help child object.
	/// </summary>
	public void ShowChild(bool show){
		child.SetActive(show);
	}
}
