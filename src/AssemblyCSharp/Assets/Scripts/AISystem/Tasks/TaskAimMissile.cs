/*
 * Reuses TaskFindProp with the player tag to steer toward the nearest other player's height while
 * a missile is equipped. It only runs when no other player is near the AI's row and no other
 * player is behind the AI in x.
 */
using UnityEngine;

public class TaskAimMissile : TaskFindProp {

	public TaskAimMissile (PlayerController control) : base (control, "PlayerCollidable") {
	}

	public override bool CanExecute() {
		return playerController.activeWeapon == PlayerController.AbilityType.Missile;
	}

	public override bool ShouldExecute() {
		if(!base.ShouldExecute()) return false;

		GameObject[] otherPlrs = GameObject.FindGameObjectsWithTag("PlayerCollidable");
		foreach(GameObject who in otherPlrs) {
			if(who.GetComponent<PlayerController>().PLAYER_NUM == playerController.PLAYER_NUM) continue;
			// The row test passes when the other player's y minus this player's y lies between
			// -0.1 and 0.3. For example, a gap of 0.25 gives |0.25 - 0.1| = 0.15 < 0.2.
			if(Mathf.Abs(who.transform.position.y - playerController.transform.position.y - 0.1f) < 0.2f || playerController.transform.position.x > who.transform.position.x) {
				return false; // if any targets are in the way, don't find any prop
			}
		}

		return true;
	}

}
