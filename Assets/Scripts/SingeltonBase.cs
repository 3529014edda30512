using UnityEngine;

/// <summary>
/// The scene's one T; when the scene has none, a new GameObject named after T holds it. A
/// destroyed one is looked up again.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour {

	static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
