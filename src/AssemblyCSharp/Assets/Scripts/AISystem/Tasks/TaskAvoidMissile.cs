/*
 * An AI task that sidesteps rockets found by tag. Any tagged object makes the task possible. It
 * only triggers when a rocket lies left of the player within one unit of its height. It then moves
 * the player vertically away from the best-matching rocket.
 */
using UnityEngine;
using System;

public class TaskAvoidMissile : AITask {
	private string propTag;

	public TaskAvoidMissile (PlayerController playerController) : base (playerController) {
		this.propTag = "FlyingRocket";
	}

	/// <summary>
	/// True whenever any object carries the rocket tag, wherever it is.
	/// </summary>
	public override bool CanExecute() {
		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		if(props != null && props.Length > 0) return true;
		return false;
	}

	public override bool ShouldExecute() {
		if(!base.ShouldExecute()) return false;

		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		foreach(GameObject prop in props) {
			// Only rockets to the left with a vertical gap under 1 count; for example, a rocket at
			// y=2.5 against a player at y=2 triggers.
			if(prop.transform.position.x < playerController.transform.position.x) {
				if(Math.Abs(prop.transform.position.y - playerController.transform.position.y) < 1f) {
					return true;
				}
			}
		}

		return false;
	}

	public override void Execute() {
		base.Execute();

		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		GameObject closest = null;
		// The large start value lets the first left-side rocket win, so this picks the one nearest
		// in height.
		float minDist = 1000000f;
		foreach(GameObject prop in props) {
			float tempDist = Mathf.Abs(prop.transform.position.y - playerController.transform.position.y);
			if(tempDist < minDist && prop.transform.position.x < playerController.transform.position.x) {
				closest = prop;
				minDist = tempDist;
			}
		}
		if(closest == null) return;

		// The sign opposes the rocket's offset: a rocket above gives -1, while one below or level
		// gives 1.
		float dir = closest.transform.position.y > playerController.transform.position.y ? -1f : 1f;
		playerController.Move(dir);
		playerController.TopText = "AI_AVOID_MISSILE";
	}

}
