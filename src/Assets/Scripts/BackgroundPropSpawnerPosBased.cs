/*
 * Chains copies of one prop at a fixed velocity so they tile edge to edge. Each StartSpawns call
 * spawns a prop. Once that prop has moved one width past StartX in its direction of travel, it
 * starts the next spawn at its own x plus its width. It is destroyed at the kill bounds. For
 * example, with StartX 20, width 5 and a negative velocity, the next prop starts when x drops
 * below 15 and is placed at x + 5.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BackgroundPropSpawnerPosBased : MonoBehaviour {
	public Rigidbody2D Prop;
	public float YVar, XVar;
	public float VelocityX, VelocityY;
	public float KillX, KillY;

	private System.Random mRnd;

	private void Start() {
		mRnd = new System.Random();
		StartCoroutine("StartSpawns", new Vector2(0, 0));
	}

	private IEnumerator StartSpawns(Vector2 spawnAt) {
		float StartX = transform.position.x;
		float StartY = transform.position.y;

		float spawnX = StartX + (float)(mRnd.NextDouble() * mRnd.Next(-1, 2)) * XVar;
		float spawnY = StartY + (float)(mRnd.NextDouble() * mRnd.Next(-1, 2)) * YVar;

		// Zero means "not given", so a requested coordinate of exactly 0 falls back to the random
		// value. The first call passes (0, 0).
		if(spawnAt.x != 0) spawnX = spawnAt.x;
		if(spawnAt.y != 0) spawnY = spawnAt.y;

		Vector3 spawnPos = new Vector3(spawnX, spawnY, 0);
		Rigidbody2D propInst = GameObject.Instantiate(Prop, spawnPos, Quaternion.identity) as Rigidbody2D;

		float velX = VelocityX;
		float velY = VelocityY;

		propInst.velocity = new Vector2(velX, velY);

		bool spawnedNext = false;
		while(propInst != null) {
			// spawnedNext limits each prop to one follow-up spawn. Because of the else-if, the
			// kill check is skipped on the frame that spawn is started.
			if(IsBeyondBound(propInst.transform.position.x, StartX - propInst.renderer.bounds.size.x, velX) && !spawnedNext) {
				spawnedNext = true;
				StartCoroutine("StartSpawns", new Vector2(propInst.transform.position.x + propInst.renderer.bounds.size.x, 0));
			} else if(IsBeyondBound(propInst.transform.position.x, this.KillX, velX) || IsBeyondBound(propInst.transform.position.y, this.KillY, velY)) {
				GameObject.Destroy(propInst.gameObject);
			}
			yield return null;
		}
	}

	/// <summary>
	/// A zero velocity is treated like a negative one, so the bound is passed when cur is less than
	/// bound.
	/// </summary>
	private bool IsBeyondBound(float cur, float bound, float vel) {
		bool sameSign = vel > 0;

		return (sameSign && cur > bound) ||
				(!sameSign && cur < bound);
	}
}
