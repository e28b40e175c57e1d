/*
 * Each frame sets the orthographic size to half the players' x spread, at least minCameraSize,
 * plus bias. Players at 0 and 20 give 10 + bias. With no players the spread is negative, so
 * minCameraSize applies.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {
	public float bias;
	public float minCameraSize = 4.45f;

	void Update () {
		GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerCollidable");

		float maxX = float.MinValue;
		float minX = float.MaxValue;
		foreach(GameObject player in players) {
			maxX = Mathf.Max(maxX, player.transform.position.x);
			minX = Mathf.Min(minX, player.transform.position.x);
		}

		Camera.main.orthographicSize = Mathf.Max(minCameraSize, (maxX - minX) / 2f) + bias;
	}
}
