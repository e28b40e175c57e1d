using UnityEngine;

public abstract class ButtonAction : MonoBehaviour {
	public abstract void PerformAction();

	public virtual void Update() {
		// nothing to update, but subclasses can populate it if needed
	}
}
