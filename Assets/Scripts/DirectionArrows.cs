using UnityEngine;

public class DirectionArrows : MonoBehaviour {

	public float speed = 0.01f;
	float offset;
	Renderer rend;
	// Use this for initialization
	void Start () {
		rend = GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Offset grows by speed every frame, so the scroll rate depends on frame rate.
		offset += speed;
		rend.material.mainTextureOffset = new Vector2(offset, 0);
	}
}
