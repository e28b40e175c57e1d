/*
 * Applies the configured sorting layer and order to this object's renderer once, at Start.
 */
using UnityEngine;

public class SetSortingLayer : MonoBehaviour {
	public string sortingLayerName = "Default";
	public int sortingOrder = -1;
	// Use this for initialization
	void Start () {
		renderer.sortingLayerName = sortingLayerName;
		renderer.sortingOrder = sortingOrder;
	}
}
