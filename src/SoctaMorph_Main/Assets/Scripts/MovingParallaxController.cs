/*
 * Keeps this object centred on the camera's x and scrolls its texture by the camera's x movement
 * since the last physics step.
 */
using UnityEngine;

public class MovingParallaxController : MonoBehaviour {
	
	private float prevXPosition;
	public float parallaxAmount = 0.5f;
	void Start () {
		prevXPosition = Camera.main.transform.position.x;
	}

	void FixedUpdate () {
		transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, transform.position.z);
		
		float distTravelled = Camera.main.transform.position.x - prevXPosition;
		// The movement is turned into texture offset. For example, a 2-unit move on a 4-wide
		// object, with texture scale 1 and parallaxAmount 0.5, shifts the offset by 0.25.
		float ourDistTravelled = distTravelled / 	transform.localScale.x;
		renderer.material.mainTextureOffset += new Vector2(ourDistTravelled * renderer.material.mainTextureScale.x * parallaxAmount, 0);
		prevXPosition = Camera.main.transform.position.x;
	}
}
