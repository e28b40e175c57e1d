/*
 * Plays the AudioSource that this object is required to have, from the private Play method.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayAudio : MonoBehaviour {
	private void Play () {
		audio.Play();
	}
}
