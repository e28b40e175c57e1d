/*
 * When a player touches this pickup, it gives them a rocket through their PlayerController and
 * removes itself.
 */
using UnityEngine;

public class RocketPickup : MonoBehaviour {
	
	void OnTriggerEnter2D(Collider2D other) {
		
		if (other.tag == "PlayerCollidable") {
			other.gameObject.GetComponent<PlayerController>().PickupRocket();
			Destroy(gameObject);
		}
	}
}
