/*
 * Destroys its game object on Awake when UtilScript.isShittyDevice returns true.
 */
using UnityEngine;

public class ParticleChildDestroyer : MonoBehaviour {

 void Awake () {
		if(UtilScript.isShittyDevice())
		Destroy(this.gameObject);
	}
}
