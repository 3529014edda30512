using UnityEngine;

/// <summary>
/// Shows one ring at a time; passing it shows the next.
/// </summary>
public class RingsManager : MonoBehaviour {

	public GameObject[] rings;
	int currentRing;

	void Start () {
		for (int i = 0; i < rings.Length; i++) {
			rings[i].SetActive(i == 0);
		}
	}

	public void NextRing(int id) {
		if (currentRing < rings.Length && rings[currentRing].GetInstanceID() == id) {
			rings[currentRing].SetActive(false);
			currentRing++;
			if (currentRing < rings.Length) {
				rings[currentRing].SetActive(true);
			}
		}
	}
}
