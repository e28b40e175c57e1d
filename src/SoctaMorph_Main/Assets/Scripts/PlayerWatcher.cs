/*
 * Each frame, finds the rightmost and leftmost objects tagged PlayerCollidable and stores their x
 * values. Other components read these values, shifted by a buffer, as the spawn line ahead of the
 * leader and the kill line behind the last player.
 */
using UnityEngine;

public class PlayerWatcher : MonoBehaviour {
	
	
	private GameObject firstPlayer;
	private GameObject lastPlayer;
	private float KillX;
	private float SpawnX;
	void Update () {
		// Defining Variables
		GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerCollidable");
		// At least one tagged object must exist; with none, indexing players[0] throws.
		firstPlayer = players[0];
		lastPlayer = players[0];
		// Find the first and last players on the screen
		foreach(GameObject player in players) {
			if(firstPlayer.transform.position.x < player.transform.position.x) {
				firstPlayer = player;
			}

			if(lastPlayer.transform.position.x > player.transform.position.x) {
				lastPlayer = player;
			}
		}
		// Set variables
		KillX = lastPlayer.transform.position.x;
		SpawnX = firstPlayer.transform.position.x;
	}

	public float GetKillX(float BUFFER_DISTANCE) {
		// The kill line lies BUFFER_DISTANCE behind the last player, and the spawn line lies the
		// same distance ahead of the leader.
		return KillX - BUFFER_DISTANCE;
	}

	public float GetSpawnX (float BUFFER_DISTANCE) {
		return SpawnX + BUFFER_DISTANCE;
	}

	public GameObject GetPlayerInFirst() {
		return firstPlayer;
	}

	public GameObject GetPlayerInLast() {
		return lastPlayer;
	}

	



}
