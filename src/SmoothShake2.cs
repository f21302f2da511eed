using UnityEngine;

/// <summary>
/// A camera tween that is put back to its rest place when the round ends.
/// </summary>
public class SmoothShake2 : MonoBehaviour
{
    private Vector3 restPosition;

    void Awake()
    {
        restPosition = transform.localPosition;
    }

    public void TweenedReset()
    {
        transform.localPosition = restPosition;
    }
}
