using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContinuousPropSpawner : MonoBehaviour {
	public Rigidbody2D Prop;
	public float BUFFER_DISTANCE;
	private PlayerWatcher watcher;

	private bool firstCall = true;

	private struct PropTrackArg {
		public Rigidbody2D propInstance;
		public bool spawnMoreAfterDeath; // should spawn next prop when this prop is destroyed?
	}

	private void Start() {
		this.watcher = FindObjectOfType<PlayerWatcher>();
		StartCoroutine("StartSpawns", new Vector2(0, 0));
	}

	private IEnumerator StartSpawns(Vector2 spawnAt) { // used in a couple different ways
		float spawnX = watcher.GetSpawnX(BUFFER_DISTANCE);
		float spawnY = this.transform.position.y;

		if(firstCall) {
			firstCall = false;

			// first time, we need to instantiate the correct number of objects (but not track from spawns)
			float tempSpawnX = spawnX - Prop.renderer.bounds.size.x;
			while(tempSpawnX > watcher.GetKillX(this.BUFFER_DISTANCE)) {
				// instantiate one, give it a track
				Vector3 lSpawnPos = new Vector3(tempSpawnX, spawnY, this.transform.position.z);
				Rigidbody2D tempPropInst = GameObject.Instantiate(Prop, lSpawnPos, Quaternion.identity) as Rigidbody2D;

				this.StartCoroutine("TrackProp", new PropTrackArg {propInstance = tempPropInst});

				// decrement spawn pos
				tempSpawnX -= Prop.renderer.bounds.size.x;
			}
		}

		if(spawnAt.x != 0) spawnX = spawnAt.x;
		if(spawnAt.y != 0) spawnY = spawnAt.y;

		Vector3 spawnPos = new Vector3(spawnX, spawnY, this.transform.position.z);
		Rigidbody2D propInst = GameObject.Instantiate(Prop, spawnPos, Quaternion.identity) as Rigidbody2D;

		Debug.Log(propInst.transform.position.x + "");

		return TrackProp(new PropTrackArg {propInstance = propInst, spawnMoreAfterDeath = true});
	}

	private IEnumerator TrackProp(PropTrackArg args) {
		bool spawnedNext = !args.spawnMoreAfterDeath; // if shouldn't spawn after death there, never spawn
		Rigidbody2D propInst = args.propInstance;

		while(propInst != null) {
			if(propInst.transform.position.x < watcher.GetSpawnX(BUFFER_DISTANCE) - propInst.renderer.bounds.size.x && !spawnedNext) {
				spawnedNext = true;
				StartCoroutine("StartSpawns", new Vector2(propInst.transform.position.x + propInst.renderer.bounds.size.x, 0));
			} else if(propInst.transform.position.x < this.watcher.GetKillX(BUFFER_DISTANCE)) {
				GameObject.Destroy(propInst.gameObject);
			}
			yield return null;
		}
	}
}
