using UnityEngine;

/// <summary>
/// Stand-in for the analytics service, which is not here: design events are written to the log.
/// </summary>
public class GAManager : SingeltonBase<GAManager> {

	public void LogDesignEvent(string eventName) {
		Debug.Log("Design event: " + eventName);
	}
}
