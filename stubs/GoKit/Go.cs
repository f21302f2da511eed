// Stand-in for the GoKit tween library: Go.to tweens a transform's local position, local rotation or
// a shake of its rotation over the stand-in clock; a tween can loop back and forth, pause and play again.
using System.Collections.Generic;
using UnityEngine;

public enum ShakeType
{
    Eulers
}

public enum LoopType
{
    PingPong
}

public class TweenConfig
{
    internal Vector3? toPosition;
    internal Vector3? toEulers;
    internal Vector3? shakeMagnitude;
    internal int iterations = 1;

    /// <summary>
    /// isRelative is ignored here, so endValue is always the absolute end position; in GoKit a
    /// relative end value is added to the start.
    /// </summary>
    public TweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        toPosition = endValue;
        return this;
    }

    public TweenConfig localRotation(Vector3 endValue, bool isRelative = false)
    {
        toEulers = endValue;
        return this;
    }

    /// <summary>
    /// Only the magnitude is kept here: the shake always moves localEulerAngles on every frame,
    /// whatever shakeType, frameMod or useLocalProperties say, whereas GoKit shakes only every
    /// frameMod-th frame.
    /// </summary>
    public TweenConfig shake(Vector3 shakeMagnitude, ShakeType shakeType, int frameMod = 1, bool useLocalProperties = false)
    {
        this.shakeMagnitude = shakeMagnitude;
        return this;
    }

    /// <summary>-1 loops for ever.</summary>
    public TweenConfig setIterations(int iterations, LoopType loopType)
    {
        this.iterations = iterations;
        return this;
    }
}

public abstract class AbstractTween
{
    public bool isPaused { get; protected set; }
    public void pause() { isPaused = true; }
    public void play() { isPaused = false; }
}

public class GoTween : AbstractTween
{
    private readonly Transform target;
    private readonly float duration;
    private readonly TweenConfig config;
    private readonly Vector3 startPosition;
    private readonly Vector3 startEulers;
    private float elapsed;
    private int loopsDone;
    internal bool complete;

    internal GoTween(Transform target, float duration, TweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        this.config = config;
        startPosition = target.localPosition;
        startEulers = target.localEulerAngles;
    }

    internal void Update(float delta)
    {
        if (!target) { complete = true; return; }
        if (isPaused) return;
        elapsed += delta;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        bool backwards = loopsDone % 2 == 1;
        float f = backwards ? 1f - t : t;
        if (config.toPosition.HasValue) target.localPosition = Vector3.Lerp(startPosition, config.toPosition.Value, f);
        if (config.toEulers.HasValue) target.localEulerAngles = Vector3.Lerp(startEulers, config.toEulers.Value, f);
        if (config.shakeMagnitude.HasValue)
        {
            Vector3 m = config.shakeMagnitude.Value * (1f - t);
            Vector3 offset = new Vector3(Random.Range(-m.x, m.x), Random.Range(-m.y, m.y), Random.Range(-m.z, m.z));
            target.localEulerAngles = startEulers + offset;
        }
        if (t >= 1f)
        {
            loopsDone++;
            elapsed = 0;
            if (config.iterations >= 0 && loopsDone >= config.iterations) complete = true;
        }
    }
}

/// <summary>Keeps the running tweens and advances them every frame.</summary>
public class Go : MonoBehaviour
{
    private static Go runner;
    private readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(Transform target, float duration, TweenConfig config)
    {
        if (!runner)
        {
            GameObject go = new GameObject("GoKit");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<Go>();
        }
        GoTween tween = new GoTween(target, duration, config);
        runner.tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToArray()) tween.Update(Time.deltaTime);
        tweens.RemoveAll(t => t.complete);
    }
}
