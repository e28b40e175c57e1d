/*
 * Each physics step, centres this object between the kill x and spawn x that PlayerWatcher gives
 * for BUFFER_DISTANCE. It stretches every child BoxCollider2D to that width and keeps their
 * heights. For example, left -10 and right 50 give x 20 and width 60.
 */
using UnityEngine;
using System.Linq;

public class HitBoxUpdater : MonoBehaviour {
	private PlayerWatcher watcher;
	public float BUFFER_DISTANCE;

	private void Start () {
		this.watcher = FindObjectOfType<PlayerWatcher>();
	}

	private void FixedUpdate() {
		float right = this.watcher.GetSpawnX(BUFFER_DISTANCE);
		float left = this.watcher.GetKillX(this.BUFFER_DISTANCE);

		this.transform.position = new Vector3(left + (right - left) / 2, 
			this.transform.position.y, this.transform.position.z);

		this.GetComponentsInChildren<BoxCollider2D>().ToList().ForEach(col => 
			col.size = new Vector2(Mathf.Abs(right - left), col.size.y));
	}
}
