/*
 * Shows a popup prefab in front of the camera and parents it to the camera so it moves with the
 * view. It can replace the text of every child TextMesh, fades all child renderers in, holds them,
 * fades them out, then destroys the popup. Timing uses realtimeSinceStartup, so Time.timeScale
 * does not affect it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class PopupMaker : MonoBehaviour {
	public GameObject popupPrefab;
	public float fadeTime = 0.5f;
	public float stayTime = 1f;
	public Vector3 offsetFromCamera = new Vector3(0, 0, 10f);
	public bool playOnAwake = true;
	/// <summary>
	/// The text persists between calls. After Popup(string), a later Popup() reuses that text, and
	/// only the empty string keeps the prefab's own text.
	/// </summary>
	private string overText = string.Empty;

	void Start () {
		if (playOnAwake) Popup();
	}
	
	public void Popup()
	{
		StartCoroutine(PopupDisplay());
	}
	
	public void Popup(string over)
	{
		overText = over;
		StartCoroutine(PopupDisplay());
	}
	
	private IEnumerator PopupDisplay()
	{
		float animationStartTime = Time.realtimeSinceStartup;
		GameObject popup = Instantiate(popupPrefab, Camera.main.transform.position + offsetFromCamera, transform.rotation) as GameObject;
		popup.transform.parent = Camera.main.transform;
		
		if (overText != string.Empty)
		{
			popup.GetComponentsInChildren<TextMesh>().ToList().ForEach(x => x.text = overText);
		}
		
		// Alpha starts at 0 so the fade-in begins invisible.
		popup.GetComponentsInChildren<Renderer>().ToList().ForEach(x => 
		    x.material.color = new Color(x.material.color.r, x.material.color.g, x.material.color.b, 0)
		);
		
		// With fadeTime 0.5 and stayTime 1, the popup fades in over 0 to 0.5 s, holds until 1.5 s
		// and fades out until 2.0 s.
		while (Time.realtimeSinceStartup - animationStartTime < fadeTime)
		{
			popup.GetComponentsInChildren<Renderer>().ToList().ForEach(x => 
			x.material.color = new Color(x.material.color.r, x.material.color.g, x.material.color.b, 
			(Time.realtimeSinceStartup - animationStartTime)/fadeTime));
			yield return new WaitForEndOfFrame();
		}
		
		while (Time.realtimeSinceStartup - animationStartTime < fadeTime + stayTime) 
		{
			yield return new WaitForEndOfFrame();
		}
		
		while (Time.realtimeSinceStartup - animationStartTime < fadeTime + stayTime + fadeTime)
		{
			popup.GetComponentsInChildren<Renderer>().ToList().ForEach(x => 
			x.material.color = new Color(x.material.color.r, x.material.color.g, x.material.color.b, 
			1 - (Time.realtimeSinceStartup - (animationStartTime + fadeTime + stayTime))/fadeTime));
			yield return new WaitForEndOfFrame();
		}
		
		Destroy(popup);
		
	}
}
