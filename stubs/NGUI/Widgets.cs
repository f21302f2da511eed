// Stand-in for NGUI: widgets keep what is set on them (drawing is the renderer's work), buttons and
// event listeners run their handlers when their object receives the OnClick message, as NGUI's
// UICamera sends it on a click.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
    public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
    public string text = "";

    /// <summary>One unit a character, one line high.</summary>
    public Vector2 relativeSize { get { return new Vector2(text == null ? 0 : text.Length, 1); } }
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;

    /// <summary>Sprites of this stand-in have no atlas, so their size is the unit size.</summary>
    public void MakePixelPerfect() { }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIInput : MonoBehaviour
{
    public string text = "";
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
}

public class EventDelegate
{
    public delegate void Callback();
    private readonly Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate del in list.ToArray()) del.callback();
    }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

/// <summary>On a click, sends functionName to the target (its own object when none), passing the
/// clicked object.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>On a click, centres the scrolled panel on this object.</summary>
public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null) center.CenterOn(transform);
    }
}

/// <summary>Lays out its active children by name, one cell apart along x, when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.gameObject).OrderBy(t => t.name, StringComparer.Ordinal))
            child.localPosition = new Vector3(cellWidth * i++, 0, 0);
    }
}

/// <summary>Centres a child of the scrolled panel; onFinished runs once it is centred.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public Action onFinished;
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        centeredObject = target.gameObject;
        if (onFinished != null) onFinished();
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        foreach (Transform child in go.transform) child.gameObject.SetActive(state);
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null) return found;
        }
        return null;
    }

    public static Camera FindCameraForLayer(int layer)
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => (c.cullingMask & (1 << layer)) != 0);
    }
}

/// <summary>Measures real time, which runs on while the game is paused.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
    private float lastTime = -1f;

    protected float UpdateRealTimeDelta()
    {
        float now = Time.realtimeSinceStartup;
        float delta = lastTime < 0 ? 0f : now - lastTime;
        lastTime = now;
        return delta;
    }
}

public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

    void Update()
    {
        transform.Rotate(rotationsPerSecond * 360f * Time.deltaTime);
    }
}
