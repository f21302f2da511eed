/*
 * Each time it is enabled, sends SetActiveRecursiveListener to every target, with receivers
 * optional, then deactivates its own object so a later enable fires again.
 */
using UnityEngine;

public class SetActiveRecursiveListener : MonoBehaviour {

	public GameObject[] Targets;

	public void OnEnable() {
		foreach (GameObject go in Targets)
			go.SendMessage("SetActiveRecursiveListener", SendMessageOptions.DontRequireReceiver);
		
		gameObject.active = false;
	}
}
