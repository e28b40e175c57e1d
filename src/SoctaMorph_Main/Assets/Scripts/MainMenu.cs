/*
 * Holds the menu settings that outlive a scene load in static state: the player count, the AI
 * count and a flag that PersistanceScript.Awake sets. The two count setters wrap around the
 * allowed range instead of clamping. They also keep the combined total between 2 and 4, so menu
 * buttons can step a count and let the setters handle the bounds.
 */
using UnityEngine;
using System.Linq;
using System;

public static class InterSceneVars
{
	public const int MIN_NUM_AI = 0;
	public const int MIN_NUM_PLAYERS = 1;
	public const int MIN_TOTAL = 2;
	public const int MAX_TOTAL = 4;

	public static bool WentThruMenu = false;

	private static int numberOfAI = 1;
	public static int NumberOfAI 
	{
		get { return numberOfAI; }
		set {
			// The AI range depends on the current player count. For example, 2 players gives a
			// range of 0 to 2, and 1 player gives 1 to 3.
			int maxAI = MAX_TOTAL - NumberOfPlayers;
			int minAI = Math.Max(MIN_TOTAL - NumberOfPlayers, MIN_NUM_AI);
			numberOfAI = value;
			if (numberOfAI > maxAI) 
			{
				numberOfAI = minAI;
			}
			else if (numberOfAI < minAI)
			{
				numberOfAI = maxAI;
			}
		}
	}

	private static int numberOfPlayers = 1;
	public static int NumberOfPlayers 
	{ 
		get { return numberOfPlayers; }
		set {
			int maxPlayers = MAX_TOTAL;
			int minPlayers = MIN_NUM_PLAYERS;
			numberOfPlayers = value;
			if (numberOfPlayers > maxPlayers) 
			{
				numberOfPlayers = minPlayers;
			}
			else if (numberOfPlayers < minPlayers)
			{
				numberOfPlayers = maxPlayers;
			}
			
			// The AI count is re-fitted to the new player count. For example, 4 players with 1 AI
			// becomes 4 and 0, and wrapping on to 1 player with 0 AI restores 1 AI.
			if (numberOfPlayers + numberOfAI > MAX_TOTAL) 
			{
				numberOfAI = MAX_TOTAL - numberOfPlayers;
			}
			else if (numberOfPlayers == 1 && numberOfAI == 0)
			{
				numberOfAI = 1;
			}
		}
	}

	public static void LoadInGame() 
	{
		Application.LoadLevel("Default");
	}
}
