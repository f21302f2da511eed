/*
 * Draws a yellow sphere of radius 0.5 at this object's position in the editor Scene view.
 */
using UnityEngine;

public class DrawSphereGizmo : MonoBehaviour {

	void OnDrawGizmos () {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, 0.5f);
	}
	

}
