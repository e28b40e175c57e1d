/*
 * Watches the leading player each physics step and, once that player reaches finishDistance, runs
 * the ending sequence a single time. The sequence freezes player control and scrolling, then
 * pushes players into a finishing line-up with forces. It sets their faces, plays the sting,
 * spawns the goat and shows the winner's colour. Finally it restores looping menu music and loads
 * MainMenu. Every step waits on physics steps or timers, so the order matters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EndGameScene : MonoBehaviour {
	public float finishDistance = 3000;
	private float frontPlayersStoppingDistance = 30;
	private float winningPlayerStoppingDistance = 10;
	private float topYPosition = 2;


	public AudioClip sting;
	public AudioClip mainMenuMusic;
	public GameObject goatPrefab;
	private Vector3 goatOffsetFromFinish = new Vector3(50, 6, 0);

	private bool raceComplete;
	private PlayerWatcher watcher;

	private void Start() {
		this.watcher = FindObjectOfType<PlayerWatcher>();
		this.raceComplete = false;
	}

	private void FixedUpdate() {
		// raceComplete is set before the coroutine starts, so later steps cannot start it a second
		// time.
		if(!raceComplete && this.watcher.GetPlayerInFirst() != null) {
			if(this.watcher.GetPlayerInFirst().transform.position.x >= this.finishDistance) {
				this.raceComplete = true;
				StartCoroutine(EndSequence());
			}
		}
	}

	private IEnumerator EndSequence() {
		// Players are sorted by ascending x. Index 0, the lowest x, gets the first slot, the
		// relaxed face and the winner's message.
		List<GameObject> playersInOrder = GameObject.FindGameObjectsWithTag("PlayerCollidable").ToList()
			.OrderBy(player => player.transform.position.x).ToList();

		foreach(GameObject player in playersInOrder) {
			// With the controller and collider off, players stop taking input and stop colliding
			// while they are moved into place.
			player.GetComponent<PlayerController>().enabled = false;
			player.collider2D.enabled = false;
		}
		foreach(RocketController rocket in FindObjectsOfType<RocketController>()) {
			rocket.shouldDieAtNextLoop = true;
		}

		yield return new WaitForFixedUpdate();

		foreach(ParallaxController layer in FindObjectsOfType<ParallaxController>()) {
			layer.SCROLL_SPEED = 0;
		}
		Camera.main.GetComponent<Animator>().SetTrigger("EndScene");

		// Slot targets with finishDistance 3000: index 0 goes to (3010, 1), index 1 to (3030, 1),
		// index 2 to (3030, 0) and index 3 to (3030, -1). Index 0 and index 1 share y but differ
		// in x.
		float playerSpacing = 1;
		bool allPlayersAtLocations = false;
		while(!allPlayersAtLocations) {
			allPlayersAtLocations = true;
			int playerNum = 0;
			foreach(GameObject player in playersInOrder) {
				Vector2 targetPosition;
				if(playerNum == 0) {
					targetPosition = new Vector2(finishDistance + winningPlayerStoppingDistance, topYPosition - playerSpacing);
				} else {
					targetPosition = new Vector2(finishDistance + frontPlayersStoppingDistance, topYPosition - playerNum * playerSpacing);
				}

				Vector2 distanceToTarget = targetPosition - (Vector2)player.transform.position;
				// Players more than 5 units away get a constant force of 300 toward their slot.
				// Closer players get 60 per unit of distance. The loop repeats every physics step
				// until all players are within 0.1 at once.
				if(distanceToTarget.magnitude > 0.1) {
					if(distanceToTarget.magnitude > 5) {
						player.rigidbody2D.AddForce(distanceToTarget.normalized * 5 * 60);
					} else {
						player.rigidbody2D.AddForce(distanceToTarget * 60);
					}

					allPlayersAtLocations = false;
				}

				playerNum++;
			}

			yield return new WaitForFixedUpdate();
		}

		yield return new WaitForFixedUpdate();

		int playerOrder = 0;
		// 9 matches no case below, so the message stays NOBODY when there are no players.
		int winPlr = 9;
		foreach(GameObject player in playersInOrder) {
			foreach(ParticleSystem particle in player.GetComponentsInChildren<ParticleSystem>()) {
				particle.Stop();
			}

			if(playerOrder == 0) {
				// These flags override FaceChanger's own choice of face.
				player.GetComponentInChildren<FaceChanger>().forceRelaxed = true;
				winPlr = player.GetComponentInChildren<PlayerController>().PLAYER_NUM;
			} else {
				player.GetComponentInChildren<FaceChanger>().forcePanic = true;
			}
			playerOrder++;
		}

		yield return new WaitForFixedUpdate();

		foreach(GameObject player in playersInOrder) {
			// The stop flag wins over the face flags, so all face animation controllers are
			// removed.
			player.GetComponentInChildren<FaceChanger>().forceStopAnimation = true;
		}

		yield return new WaitForFixedUpdate();

		MusicLoader music = FindObjectOfType<MusicLoader>();
		// The sting replaces the current music and plays once without looping.
		music.music = sting;
		music.SetLoop(false);
		music.Start();

		yield return new WaitForSeconds(1.3f);
		Instantiate(goatPrefab, new Vector3(this.finishDistance, this.topYPosition, 0) + this.goatOffsetFromFinish, Quaternion.identity);
		yield return new WaitForSeconds(3f);

		string winMsg = "NOBODY";
		// Player numbers 1 to 4 map to colour names. Any other number leaves NOBODY.
		switch(winPlr) {
			case 1:
				winMsg = "RED";
				break;
			case 2:
				winMsg = "BLUE";
				break;
			case 3:
				winMsg = "GREEN";
				break;
			case 4:
				winMsg = "YELLOW";
				break;
		}

		this.GetComponent<PopupMaker>().Popup(winMsg + " LIVES");
		yield return new WaitForSeconds(7f);

		// Looping menu music is set before the scene load.
		music.SetLoop(true);
		music.Force(this.mainMenuMusic);

		Application.LoadLevel("MainMenu");
	}
}
