/*
 * Sends the game back to MainMenu unless the persistent menu object has run; otherwise turns the
 * slots after the human players into AI, up to the AI count, and hides the rest.
 */
using UnityEngine;

public class PlayerLoader : MonoBehaviour {
	void Start () {
		if (!InterSceneVars.WentThruMenu) 
		{
			Application.LoadLevel("MainMenu");
			return;
		}

		int numAiLoaded = 0;
		// With 2 humans, 1 AI and MAX_TOTAL 4, player3 becomes AI and player4 is deactivated.
		for (int i = InterSceneVars.NumberOfPlayers + 1; i <= InterSceneVars.MAX_TOTAL; i++)
		{
			if (numAiLoaded < InterSceneVars.NumberOfAI)
			{
				GameObject.Find("player" + i).GetComponent<PlayerController>().IS_AI = true;
				GameObject.Find("player" + i).GetComponent<PlayerController>().InitAI();
				numAiLoaded++;
			}
			else 
			{
				GameObject.Find("player" + i).SetActive(false);
			}
		}
	}
}
