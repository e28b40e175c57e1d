/*
 * From MainMenu this opens Credits. From any other scene it returns to MainMenu.
 */
using UnityEngine;

public class CreditButtonAction : ButtonAction {

	public CreditButtonAction () {
	}

	public override void PerformAction () {
		if(Application.loadedLevelName != "MainMenu") {
			Application.LoadLevel("MainMenu");
		} else {
			Application.LoadLevel("Credits");
		}
	}
}
