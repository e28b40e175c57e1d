/*
 * Each press adds one AI, with no upper limit here. Update rewrites the label every frame, so the
 * count shown stays current.
 */
using UnityEngine;

public class AISettingsButtonAction : ButtonAction {
	public AISettingsButtonAction() {	
	}
	
	public override void PerformAction () {
		InterSceneVars.NumberOfAI++;
		this.GetComponent<TextMesh>().text = InterSceneVars.NumberOfAI + " Computer";
	}
	
	public override void Update(){
		base.Update();
		this.GetComponent<TextMesh>().text = InterSceneVars.NumberOfAI + " Computer";
	}
}
