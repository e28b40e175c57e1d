/*
 * A menu button action that calls InterSceneVars.LoadInGame when performed.
 */
using UnityEngine;

public class FourPlayerButtonAction : ButtonAction {
	
	public FourPlayerButtonAction() {	
	}

	public override void PerformAction() {
		InterSceneVars.LoadInGame();
	}
}
