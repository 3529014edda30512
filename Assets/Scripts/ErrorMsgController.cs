using UnityEngine;
using UnityEngine.Serialization;

public class ErrorMsgController : MonoBehaviour {
	
	public string msg;
	public UILabel label;
	
	[FormerlySerializedAs("i")]
	public int nextMenu;
	
	// Use this for initialization
	private void Start () {
		GameObject level = GameObject.FindGameObjectWithTag("LevelOutOfFuel");	// -> nextMenu = 1
		GameObject skip = GameObject.FindGameObjectWithTag("LevelSkip");				// -> nextMenu = 2
		
		if (level != null) {
			nextMenu = 1;
			Destroy (level);
		}
		
		// Checked second, so the skip screen wins when both markers exist.
		if (skip != null) {
			nextMenu = 2;
			Destroy(skip);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		label.text = msg;
	}
	
	public void OkPressed () {
		Destroy(gameObject);
		// Destroy is deferred to frame end, so this still runs; when nextMenu is 0, no menu opens.
		if (nextMenu == 1) {
			Instantiate(Resources.Load("MenusNew/SubMenusNew/LevelOutOfTime"));
		}
		else if (nextMenu == 2) {
			Instantiate(Resources.Load("MenusNew/SubMenusNew/LevelSkip"));
		}
	}
}
