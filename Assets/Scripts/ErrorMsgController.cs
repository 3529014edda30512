using UnityEngine;

public class ErrorMsgController : MonoBehaviour {
	
	public string msg;
	public UILabel label;
	
	public int i;
	
	// Use this for initialization
	private void Start () {
		GameObject level = GameObject.FindGameObjectWithTag("LevelOutOfFuel");	// -> i = 1
		GameObject skip = GameObject.FindGameObjectWithTag("LevelSkip");				// -> i = 2
		
		if (level != null) {
			i = 1;
			Destroy (level);
		}
		
		// Checked second, so the skip screen wins when both markers exist.
		if (skip != null) {
			i = 2;
			Destroy(skip);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		label.text = msg;
	}
	
	public void OkPressed () {
		Destroy(gameObject);
		// Destroy is deferred to frame end, so this still runs; when i is 0, no menu opens.
		if (i == 1) {
			Instantiate(Resources.Load("MenusNew/SubMenusNew/LevelOutOfTime"));
		}
		else if (i == 2) {
			Instantiate(Resources.Load("MenusNew/SubMenusNew/LevelSkip"));
		}
	}
}
