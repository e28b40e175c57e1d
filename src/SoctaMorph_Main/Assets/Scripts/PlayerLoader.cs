using UnityEngine;

public class PlayerLoader : MonoBehaviour {
	void Start () {
		if (!InterSceneVars.WentThruMenu) 
		{
			Application.LoadLevel("MainMenu");
			return;
		}

		int numAiLoaded = 0;
		for (int i = InterSceneVars.NumberOfPlayers + 1; i <= 4; i++)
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
