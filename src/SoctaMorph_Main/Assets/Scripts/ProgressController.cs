/*
 * Moves a marker along a sprite progress bar in proportion to the leading player's x over the
 * finish distance read from EndGameScene. The leader comes from PlayerWatcher.
 */
using UnityEngine;

public class ProgressController : MonoBehaviour {
	public GameObject marker;
	private SpriteRenderer progressBar;
	private float startX;
	private float endX;
	private float mapTotalX;

	private PlayerWatcher watcher;

	void Start () {
		progressBar = GetComponent<SpriteRenderer>();
		// The bar's ends are its local x plus or minus half its world-space bounds width.
		startX = progressBar.transform.localPosition.x - 
		         progressBar.renderer.bounds.size.x/2;
		endX = progressBar.transform.localPosition.x + 
		       progressBar.renderer.bounds.size.x/2;
		mapTotalX = FindObjectOfType<EndGameScene>().finishDistance;

		watcher = FindObjectOfType<PlayerWatcher>();
	}

	// Update is called once per frame
	void Update () {
		float playerTotalX = watcher.GetPlayerInFirst().transform.position.x;
		// Progress is capped at 1 but not floored at 0. For example, a finish distance of 1000
		// with the leader at 250 puts the marker a quarter of the way along the bar.
		float percentThrough = Mathf.Min(playerTotalX / mapTotalX, 1);
		marker.transform.localPosition = new Vector3(startX + (percentThrough) * (endX-startX), 
                                                            marker.transform.localPosition.y,
                                                            marker.transform.localPosition.z);
	}
}
