/*
 * Turns off camera zoom and follow, then reparents every player except the one with the lowest x
 * under GoatNeck/GoatHead. Those players then move with the goat's head.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoatGrabPlayers : MonoBehaviour {
	private void GrabPlayers() {
		Camera.main.GetComponent<CameraZoom>().enabled = false;
		Camera.main.GetComponent<FollowPlayers>().enabled = false;
		List<GameObject> playersInOrder = GameObject.FindGameObjectsWithTag("PlayerCollidable").ToList()
			.OrderBy(player => player.transform.position.x).ToList();

		for(int i = 0; i < playersInOrder.Count; i++) {
			// Index 0, the lowest x, stays unparented.
			if(i == 0) continue;
			playersInOrder[i].transform.parent = this.transform.FindChild("GoatNeck").transform.FindChild("GoatHead").transform;
		}
	}
}
