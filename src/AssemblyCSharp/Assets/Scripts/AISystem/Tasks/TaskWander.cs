/*
 * Moves with a direction of +1 or -1, picked at random when the task is built. Each CanExecute
 * call has a 1-in-200 chance to flip that direction. ShouldExecute passes about 1 time in 10.
 */
using UnityEngine;

public class TaskWander : AITask {
	public TaskWander(PlayerController control) : base(control) {
		this.direction = Random.Range(0, 2) == 1 ? 1f : -1f;
	}

	private float direction = 1f;

	public override bool CanExecute() {
		if(Random.Range(1, 201) == 1) this.direction *= -1f;
		return true;
	}

	public override bool ShouldExecute() {
		return Random.Range(1, 11) == 1;
	}

	public override void Execute() {
		base.Execute();

		playerController.Move(this.direction);
		playerController.TopText = "AI_WANDER";
	}

}
