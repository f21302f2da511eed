/*
 * Shakes this object's local rotation with one looping Go tween, and puts it back to the rotation
 * captured in Awake whenever shaking stops. Start builds the tween and pauses it unless
 * ShakeOnStart is set. StartShake resumes the tween; enabling, disabling and the menu pause event
 * all stop it. QuickShake resumes it, and a coroutine stops it after the given seconds.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

	AbstractTween _tween;
	Quaternion initialRotation;

    public bool ShakeOnStart = false;
    public AxisToShake facingAxis = AxisToShake.Y;
    public float shakeMagnitude = 0.5f;
    public float shakeSpeed = 0.5f;

    void Awake()
    {
        initialRotation = transform.localRotation;
    }

	void Start () {
        // With -1 iterations the tween loops without end, so it only halts when paused.
        _tween = Go.to(transform, shakeSpeed, new TweenConfig().shake(new Vector3(shakeMagnitude, shakeMagnitude, shakeMagnitude), ShakeType.Eulers, 1, true).setIterations(-1, LoopType.PingPong));

        if (!ShakeOnStart)
            StopShake();

        Menu.OnPauseListener += PauseListener;
        Menu.OnUnPauseListener += UnPauseListener;
	}

    void OnDestroy()
    {
        Menu.OnPauseListener -= PauseListener;
        Menu.OnUnPauseListener -= UnPauseListener;
    }

    void PauseListener()
    {
        StopShake();
    }

    void UnPauseListener()
    {
    }

    public void StopShake()
    {
        // OnEnable calls this before Start has built the tween, so on that first call only the
        // rotation is restored.
        if (_tween != null)
            _tween.pause();

        transform.localRotation = initialRotation;
    }

    public void StartShake()
    {
        if (_tween != null)
            _tween.play();
    }

	void OnEnable () {
        StopShake();
	}

    void OnDisable()
    {
        StopShake();
    }

    public void QuickShake(float dur = 0.4f)
    {
        if (gameObject.active)
            StartShake();

        if (gameObject.active)
            StartCoroutine(StopShakeDelayed(dur));
    }

    IEnumerator StopShakeDelayed(float wait)
    {
        yield return new WaitForSeconds(wait);
        StopShake();
        transform.localRotation = initialRotation;
    }


    public enum AxisToShake
    {
        X,
        Y,
        Z
    }
}
