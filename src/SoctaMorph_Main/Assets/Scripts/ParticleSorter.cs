/*
 * Reapplies the particle renderer's sorting layer every frame and fixes its order at 2.
 */
using UnityEngine;

public class ParticleSorter : MonoBehaviour {
	public string SORTING_LAYER;
	void Start () {
		particleSystem.renderer.sortingLayerName = SORTING_LAYER;
	}
	
	void Update () {
		particleSystem.renderer.sortingLayerName = SORTING_LAYER;
		particleSystem.renderer.sortingOrder = 2;
	}
}
