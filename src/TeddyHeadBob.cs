/*
 * Rocks the object's local X rotation between 10 and 16 degrees, keeping Y at 200. It steps by
 * real time, so the motion goes on when Time.timeScale is 0.
 */
using UnityEngine;
using MiniJSON;

public class TeddyHeadBob : MonoBehaviour
{
	private Transform myTransform;
	private float speed = 35.0f;
	private float realTimeLastFrame;
	
	void Awake()
	{
		myTransform = transform;
	}


	void OnEnable ()
	{
		realTimeLastFrame=Time.realtimeSinceStartup;
	}

	void Update ()
	{
		#region transform rotation

		float angle = myTransform.localRotation.eulerAngles.x;
		// Past either bound the direction flips: below 10 it climbs at 35 degrees per second, and
		// above 16 it falls at 15.
		if (angle < 10f) {
			angle = 10;
			speed =35;
		} else if (angle > 16) {
			angle = 16f;
			speed = -15;
		}
		myTransform.localRotation = Quaternion.Euler (angle + (Time.realtimeSinceStartup - realTimeLastFrame) * speed, 200f, 0);
		realTimeLastFrame = Time.realtimeSinceStartup;

		#endregion
	}

	/// <summary>
	/// Resets the reference time on both pause and resume, so the paused interval is not applied as
	/// one large step.
	/// </summary>
	private void OnApplicationPause(bool enabled)
	{
		OnEnable ();
	}
}
