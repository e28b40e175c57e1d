/*
 * Hides the mouse cursor once, when this component starts.
 */
using UnityEngine;

public class HideCursor : MonoBehaviour {

	void Start () {
		Screen.showCursor = false;
	}

}
