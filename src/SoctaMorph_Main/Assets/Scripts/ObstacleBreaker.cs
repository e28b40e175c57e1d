/*
 * When a player touches this obstacle, it pushes the player back along x. It also hides and
 * disables itself, plays its child particles and plays an impact sound.
 */
using UnityEngine;
using System.Linq;

public class ObstacleBreaker : MonoBehaviour {
	public float FORCE_ON_BREAK;
	public AudioClip impact;

	private AudioSource player;

	void Start() {
		player = GetComponent<AudioSource>();
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.tag == "PlayerCollidable") {
			other.rigidbody2D.AddForce(new Vector2(-FORCE_ON_BREAK, 0));
			renderer.enabled = false;
			collider2D.enabled = false;
			GetComponentsInChildren<ParticleSystem>().ToList().ForEach(parts => {
				parts.Play();
			});
			// Random.value lies in 0 to 1, so the pitch varies from 0.5 to 1.5.
			player.pitch = Random.value + 0.5f;
			player.PlayOneShot(impact);
		}
	}
}
