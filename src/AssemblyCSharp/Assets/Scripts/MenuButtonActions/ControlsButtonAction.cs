/*
 * From MainMenu this opens Controls. From any other scene it returns to MainMenu.
 */
using UnityEngine;

public class ControlsButtonAction : ButtonAction {

	public ControlsButtonAction () {
	}

	public override void PerformAction () {
		if(Application.loadedLevelName != "MainMenu") {
			Application.LoadLevel("MainMenu");
		} else {
			Application.LoadLevel("Controls");
		}
	}
}
