/*
 * Spawns background props without end. Each CStart waits SpawnDelayMillis and spawns a random
 * prefab near this object with a random velocity. It then starts the next CStart and watches its
 * own prop until the prop passes a kill bound and is destroyed. So one coroutine stays alive per
 * live prop.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BackgroundPropSpawner : MonoBehaviour {
	public Rigidbody2D[] Prop;
	public float YVar;
	public float XVar;
	public float VelocityXMin,VelocityXMax,VelocityYMin,VelocityYMax;
	public float SpawnDelayMillis;
	public float KillX, KillY;

	private System.Random mRnd;

	private void Start() {
		mRnd = new System.Random();
		StartCoroutine("CStart");
	}

	private IEnumerator CStart() {
		yield return new WaitForSeconds(SpawnDelayMillis / 1000f);

		float StartX = transform.position.x;
		float StartY = transform.position.y;

		// Next(-1, 2) gives -1, 0 or 1, and NextDouble is in [0, 1). The offset therefore lies
		// inside ±XVar and is exactly 0 about a third of the time.
		float spawnX = StartX + (float)(mRnd.NextDouble() * mRnd.Next(-1, 2)) * XVar;
		float spawnY = StartY + (float)(mRnd.NextDouble() * mRnd.Next(-1, 2)) * YVar;

		Vector3 spawnPos = new Vector3(spawnX, spawnY, 0);
		Rigidbody2D propInst = GameObject.Instantiate(Prop[mRnd.Next(0, Prop.Length)], spawnPos, Quaternion.identity) as Rigidbody2D;

		float velX = VelocityXMin + (VelocityXMax - VelocityXMin) * (float)mRnd.NextDouble();
		float velY = VelocityYMin + (VelocityYMax - VelocityYMin) * (float)mRnd.NextDouble();

		propInst.velocity = new Vector2(velX, velY);

		StartCoroutine("CStart");

		// Unity compares destroyed objects as equal to null, so the loop ends after Destroy.
		while(propInst != null) {
			if(IsBeyondBound(propInst.transform.position.x, this.KillX, velX) || IsBeyondBound(propInst.transform.position.y, this.KillY, velY)) {
				GameObject.Destroy(propInst.gameObject);
			}
			yield return null;
		}
	}

	/// <summary>
	/// A positive velocity passes the bound when cur is greater than kill. A zero or negative
	/// velocity passes it when cur is less than kill.
	/// </summary>
	private bool IsBeyondBound(float cur, float kill, float vel) {
		bool sameSign = vel > 0;

		return (sameSign && cur > kill) ||
				(!sameSign && cur < kill);
	}

}
