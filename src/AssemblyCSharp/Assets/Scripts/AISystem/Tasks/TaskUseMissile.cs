/*
 * Fires a rocket when a missile is equipped and some other player is nearly level with the AI.
 * "Level" means a vertical gap under 0.2, so a gap of 0.15 fires and 0.2 does not.
 */
using UnityEngine;

public class TaskUseMissile : AITask {

	public TaskUseMissile (PlayerController control) : base (control) {
	}

	public override bool CanExecute() {
		return playerController.activeWeapon == PlayerController.AbilityType.Missile;
	}

	public override bool ShouldExecute() {
		if(!base.ShouldExecute()) return false;

		GameObject[] otherPlrs = GameObject.FindGameObjectsWithTag("PlayerCollidable");
		foreach(GameObject who in otherPlrs) {
			// Objects that belong to the AI's own player number are skipped, so an AI never aims
			// at itself.
			if(who.GetComponent<PlayerController>().PLAYER_NUM == playerController.PLAYER_NUM) continue;
			if(Mathf.Abs(who.transform.position.y - playerController.transform.position.y) < 0.2f) {
				return true; // if any targets are in the way, do it
			}
		}

		return false;
	}

	public override void Execute() {
		base.Execute();

		playerController.FireRocket();
		playerController.TopText = "AI_FIRE_MISSILE";
	}

}
