using UnityEngine;

public class ParallaxController : MonoBehaviour {
	public float SCROLL_SPEED;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		renderer.material.mainTextureOffset = new Vector2(Time.time * SCROLL_SPEED, renderer.material.mainTextureOffset.y);
	}
}
