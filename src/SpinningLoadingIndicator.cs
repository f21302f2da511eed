/*
 * Turns 180 degrees per second about its z axis using the real-time delta, so it keeps spinning
 * even when Time.timeScale is 0.
 */
using UnityEngine;

public class SpinningLoadingIndicator : IgnoreTimeScale {
	
	void Update() {
		transform.Rotate(Vector3.forward * 180f * UpdateRealTimeDelta());
	}
}
