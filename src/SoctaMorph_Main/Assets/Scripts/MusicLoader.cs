/*
 * Switches the music on the persistent object's AudioSource. It lowers the pitch in 0.035 steps
 * every 0.015 s until it falls below 0.2, swaps the clip, then raises the pitch back.
 */
using UnityEngine;
using System.Collections;

public class MusicLoader : MonoBehaviour {

	public AudioClip music;
	IEnumerator SwitchMusic()
	{
		AudioSource source = PersistanceScript.Instance.GetComponent<AudioSource>();
		// Starting from pitch 1, the loop runs 23 steps down to about 0.195.
		while (source.pitch >= 0.2f) 
		{
			source.pitch -= 0.035f;
			yield return new WaitForSeconds(0.015f);
		}
		source.clip = music;
		source.Play();		
		while (source.pitch < 1f) 
		{
			source.pitch += 0.035f;
			yield return new WaitForSeconds(0.015f);
		}
		// The rising loop can stop slightly above 1, so the pitch is pinned to exactly 1.
		source.pitch = 1;
	}

	public void SetLoop(bool loop)
	{
		AudioSource source = PersistanceScript.Instance.GetComponent<AudioSource>();
		source.loop = loop;
	}
	
	public void Force(AudioClip clip)
	{
		music = clip;
		StartCoroutine("SwitchMusic");
	}
	
	public void Start()
	{
		// Start switches only when a persistent source exists and is playing a different clip,
		// whereas Force always switches.
		if (PersistanceScript.Instance != null && PersistanceScript.Instance.GetComponent<AudioSource>().clip != music) 
		{
			StartCoroutine("SwitchMusic");
		} 
	}
}
