using UnityEngine;

public class ZPositionAdjuster : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		var tmp = transform.position;
		tmp.z = transform.position.y;
		transform.position = tmp;
	}
}
