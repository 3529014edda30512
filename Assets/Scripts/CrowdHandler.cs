using UnityEngine;

public class CrowdHandler : MonoBehaviour {

	public Texture[] textures;
	public Animation  animator;
	// Use this for initialization
	void Start () {
		// Accessing materials gives this renderer its own material copies, so each crowd member
		// can wear a different random texture.
		GetComponentInChildren<SkinnedMeshRenderer>().materials[0].mainTexture =  textures[Random.Range(0,textures.Length)];
		// Random delay from 0.1 to 5.1 s staggers the crowd so they don't animate in step.
		Invoke ("PlayAnimation",Random.Range(0.1f,5.1f));
	}
	void PlayAnimation(){
		animator.Play();
	}
	// Update is called once per frame
	void Update () {
	
	}
}
