/*
 * Steers an AI vertically toward the tagged object whose y is closest, and records that object as
 * its target. CanExecute needs at least one tagged object. ShouldExecute also needs one with a
 * larger x than the AI. Execute moves up or down and registers the target, or clears the target
 * when nothing fits.
 */
using UnityEngine;

public class TaskFindProp : AITask {
	private string propTag;
	private string supString = null;

	public TaskFindProp (PlayerController playerController, string propTag) : base (playerController) {
		this.propTag = propTag;
	}

	public override bool CanExecute() {
		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		return props != null && props.Length > 0;
	}

	public override bool ShouldExecute() {
		if(!base.ShouldExecute()) return false;

		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		foreach(GameObject prop in props) {
			if(prop.transform.position.x > playerController.transform.position.x) {
				return true;
			}
		}

		return false;
	}

	public override void Execute() {
		base.Execute();

		GameObject[] props = GameObject.FindGameObjectsWithTag(propTag);
		GameObject closest = null;
		// This starting value acts as a sentinel: an object more than 1000000 units away
		// vertically is never chosen.
		float minDist = 1000000f;
		foreach(GameObject prop in props) {
			float tempDist = Mathf.Abs(prop.transform.position.y - playerController.transform.position.y);
			if(tempDist < minDist) {
				// Only objects that carry a PlayerController can be the AI itself; objects without
				// one always qualify.
				if(prop.GetComponent<PlayerController>() == null || prop.GetComponent<PlayerController>().PLAYER_NUM != playerController.PLAYER_NUM) { // don't target self
					closest = prop;
					minDist = tempDist;
				}
			}
		}
		if(closest == null) {
			Registries.AiTargetRegistry.UnRegister(this.playerController);
			return;
		}

		// Equal heights count as below, so the AI moves with -1.
		float dir = closest.transform.position.y > playerController.transform.position.y ? 1f : -1f;
		playerController.Move(dir);
		playerController.TopText = "AI_FIND_PROP " + propTag + " at " + closest.transform.position.y + " (from " + playerController.transform.position.y + ")";
		Registries.AiTargetRegistry.Register(this.playerController, closest);
	}

	public override string GetTypeID() {
		// Adding the tag makes, for example, TaskFindProp searches with two different tags
		// register as distinct task IDs. supString stays null, and C# concatenates null as
		// nothing.
		return base.GetTypeID() + this.propTag + this.supString;
	}

}
