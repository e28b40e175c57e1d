/*
 * Base class for AI tasks. A task list calls CanExecute and ShouldExecute to pick a task, then
 * Execute records that task's type ID for its controller in the shared task registry.
 */
using UnityEngine;

public abstract class AITask {
	public PlayerController playerController;

	public abstract bool CanExecute();

	public AITask(PlayerController controller) {
		this.playerController = controller;
	}

	public virtual bool ShouldExecute() {
		return true;
	}

	public virtual void Execute() {
		Registries.AiTaskRegistry.Register(playerController, this.GetTypeID());
	}

	public virtual string GetTypeID() {
		return this.GetType().Name;
	}

}
