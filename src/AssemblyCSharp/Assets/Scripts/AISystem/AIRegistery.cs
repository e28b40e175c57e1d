/*
 * Keeps one value per PlayerController, so registering again replaces the old value. Two shared
 * static registries hold each AI's current task type ID and its chosen target object.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class Registry<T> {
	private Dictionary<PlayerController, T> registry = new Dictionary<PlayerController, T>();

	public void Register(PlayerController controller, T target) {
		registry[controller] = target;
	}

	public void UnRegister(PlayerController controller) {
		if(registry.ContainsKey(controller)) {
			registry.Remove(controller);
		}
	}

	/// <summary>
	/// Searches the stored values rather than the keys, so this checks every registered controller
	/// in turn.
	/// </summary>
	public bool IsRegistered(T target) {
		return registry.Values.Contains(target);
	}
}

public struct Registries {
	public static Registry<string> AiTaskRegistry = new Registry<string>();
	public static Registry<GameObject> AiTargetRegistry = new Registry<GameObject>();

}
