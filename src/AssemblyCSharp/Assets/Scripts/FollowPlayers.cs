/*
 * Each physics step, puts this object's x at the midpoint between the first and last players,
 * keeps the starting y and z, and adds bias. For example, first at 40 and last at 10 gives 25.
 */
using UnityEngine;

public class FollowPlayers : MonoBehaviour {
	private PlayerWatcher watcher;
	private Vector3 originalPosition;
	public Vector3 bias = Vector3.zero;

	private void Start() {
		this.watcher = FindObjectOfType<PlayerWatcher>();
		this.originalPosition = this.transform.position;
	}

	private void FixedUpdate () {
		if(this.watcher.GetPlayerInFirst() == null || this.watcher.GetPlayerInLast() == null) {
			return;
		}

		float midpoint = (this.watcher.GetPlayerInFirst().transform.position.x + this.watcher.GetPlayerInLast().transform.position.x) / 2;
		this.transform.position = new Vector3(midpoint, this.originalPosition.y, this.originalPosition.z) + this.bias;
	}
}
