/*
 * Lets Truck.SetupTruckModel find each loaded truck prefab's renderer.
 */
using UnityEngine;

public class TruckModelPrefab : MonoBehaviour {
	public Renderer truckRenderer;
}
