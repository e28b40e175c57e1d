/*
 * Each activation advances the player count through the wrapping setter, so 4 goes to 1. The label
 * is also refreshed every frame to match the shared value.
 */
using UnityEngine;

public class PlayerSettingsButtonAction : ButtonAction {
	public override void PerformAction ()
	{
		InterSceneVars.NumberOfPlayers++;
		GetComponent<TextMesh>().text = InterSceneVars.NumberOfPlayers + " player";
	}

	public override void Update() 
	{
		base.Update();
		GetComponent<TextMesh>().text = InterSceneVars.NumberOfPlayers + " player";
	}
}
