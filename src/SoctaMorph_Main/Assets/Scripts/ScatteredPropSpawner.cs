/*
 * Keeps the spawner on the spawn line ahead of the leading player. A self-restarting coroutine
 * spawns Template copies at random intervals and offsets. Each coroutine run then watches its own
 * copy and destroys it once it falls behind the kill line.
 */
using UnityEngine;
using System.Collections;

public class ScatteredPropSpawner : MonoBehaviour {
	public GameObject Template;
	public float BUFFER_DISTANCE;
	public float YVar;
	public float XVar;
	public float SpawnDelayMillis;
	public float SpawnDelayFuzzMillis;
	private PlayerWatcher watcher;
	void Start () {
		watcher = FindObjectOfType<PlayerWatcher>();
		StartCoroutine("CStart");
	}
	
	IEnumerator CStart() {
		// The delay is in milliseconds. For example, 2000 with 500 fuzz waits between 1.5 and 2.5
		// s.
		yield return new WaitForSeconds((SpawnDelayMillis + Random.Range(-SpawnDelayFuzzMillis, SpawnDelayFuzzMillis))/1000);
		float StartX = transform.position.x;
		float StartY = transform.position.y;

		// Random.value with a random sign spreads each copy within plus or minus XVar, and
		// likewise YVar below.
		float spawnX = StartX + (Random.value * ((Random.Range(0,2) == 0) ? 1 : -1) * XVar);
		float spawnY = StartY + (Random.value * ((Random.Range(0,2) == 0) ? 1 : -1) * YVar);
		Vector3 spawnPos = new Vector3(spawnX, spawnY, 0);
		
		GameObject propInst = Instantiate(Template, spawnPos, Quaternion.identity) as GameObject;
		// The next cycle starts before this run's watch loop, so spawning continues while earlier
		// copies are still tracked.
		StartCoroutine("CStart");
		while (propInst != null) {
			if (propInst.rigidbody2D.transform.position.x < watcher.GetKillX(BUFFER_DISTANCE))
			{
				Destroy(propInst);
			}
			yield return null;
		}
    }
	
	void Update () {
		transform.position = new Vector3(watcher.GetSpawnX(BUFFER_DISTANCE), transform.position.y, transform.position.z);
	}
}
