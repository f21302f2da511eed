// Stand-in for NGUI's tweens: while enabled, a tween moves its target from `from` to `to` over
// `duration` seconds of real time after `delay`, then switches itself off and calls eventReceiver's
// callWhenFinished and its onFinished delegates. Play(false) runs it back.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        BounceIn
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    private float factor;
    private int direction = 1;
    private float startAt = -1f;

    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        startAt = -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        startAt = -1f;
        factor = direction < 0 ? 1f : 0f;
        Sample(factor);
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        if (startAt < 0) startAt = now + delay;
        if (now < startAt) return;
        float step = duration > 0 ? Time.unscaledDeltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + direction * step);
        Sample(factor);
        if ((direction > 0 && factor >= 1f) || (direction < 0 && factor <= 0f))
        {
            enabled = false;
            if (onFinished != null) onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Sample(float t)
    {
        float v = t;
        switch (method)
        {
            case Method.EaseIn: v = 1f - (float)Math.Cos(t * Math.PI / 2); break;
            case Method.BounceIn: v = 1f - Bounce(1f - t); break;
        }
        OnUpdate(v);
    }

    private static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void OnUpdate(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void OnUpdate(float f) { transform.localRotation = Quaternion.Euler(from + (to - from) * f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    /// <summary>
    /// Only a UIWidget on this object is faded here, and without one the tween changes nothing;
    /// NGUI's TweenAlpha also fades a UIPanel.
    /// </summary>
    protected override void OnUpdate(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = from + (to - from) * f;
    }
}
