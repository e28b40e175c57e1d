/*
 * Picks this face's animation controller every physics step; the parent object holds the
 * PlayerController. The force flags set by the end sequence win, checked in this order: stop,
 * relaxed, nervous, panic. Next, having a missile stuck on the player forces panic. Otherwise the
 * face follows the player's place in x order: lowest x is relaxed, highest x is panic, and any
 * other place is nervous. Start clears every flag.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class FaceChanger : MonoBehaviour {
	public RuntimeAnimatorController relaxedAnimation;
	public RuntimeAnimatorController nervousAnimation;
	public RuntimeAnimatorController panicAnimation;

	[HideInInspector]
	public bool forceRelaxed;
	[HideInInspector]
	public bool forceNervous;
	[HideInInspector]
	public bool forcePanic;
	[HideInInspector]
	public bool forceStopAnimation;

	private void Start() {
		this.GetComponent<Animator>().runtimeAnimatorController = relaxedAnimation;

		forceRelaxed = false;
		forceNervous = false;
		forcePanic = false;
		forceStopAnimation = false;
	}

	private void FixedUpdate() {
		if(forceStopAnimation) {
			this.GetComponent<Animator>().runtimeAnimatorController = null;
			return;
		}

		if(forceRelaxed) {
			this.GetComponent<Animator>().runtimeAnimatorController = relaxedAnimation;
			return;
		} else if(forceNervous) {
			this.GetComponent<Animator>().runtimeAnimatorController = nervousAnimation;
			return;
		} else if(forcePanic) {
			this.GetComponent<Animator>().runtimeAnimatorController = panicAnimation;
			return;
		}

		if(this.gameObject.transform.parent.gameObject.GetComponent<PlayerController>().hasMissileUpBum) {
			this.GetComponent<Animator>().runtimeAnimatorController = panicAnimation;
			return;
		}

		GameObject[] players = GameObject.FindGameObjectsWithTag("PlayerCollidable");
		int myPlace = GetPlace(players);
		// With one player, place 0 is also the last place, and the first check wins, so that
		// player is relaxed. If the parent is untagged, GetPlace gives -1, which shows nervous, or
		// panic when no tagged players exist at all.
		if (myPlace == 0) { 
			this.GetComponent<Animator>().runtimeAnimatorController = relaxedAnimation; 
		} else if(myPlace == players.Length - 1) {
			this.GetComponent<Animator>().runtimeAnimatorController = panicAnimation;
		} else {
			this.GetComponent<Animator>().runtimeAnimatorController = nervousAnimation; 
		}
	}

	/// <summary>
	/// Sorts players by ascending x and returns the index of this face's parent, or -1 if the
	/// parent is not among them.
	/// </summary>
	private int GetPlace(GameObject[] players) { 
		int counter = 0;
		foreach(GameObject player in players.ToList().OrderBy(p => p.transform.position.x)) {
			if(player == this.gameObject.transform.parent.gameObject) {
				return counter;
			}
			counter++;
		}
		return -1;
	}
}
