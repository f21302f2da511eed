// The host's part: helpers that create a scene's objects as the editor would, with every inspector
// field set before the scene's scripts wake up.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Build
{
    private static readonly List<KeyValuePair<GameObject, bool>> roots = new List<KeyValuePair<GameObject, bool>>();

    /// <summary>A root stays asleep until Finish, so its fields are wired before Awake.</summary>
    public static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(new KeyValuePair<GameObject, bool>(go, active));
        }
        else
        {
            go.transform.parent = parent.transform;
            go.SetActive(active);
        }
        return go;
    }

    public static T Comp<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(string name, GameObject parent, string text = "", bool active = true)
    {
        UILabel label = Comp<UILabel>(name, parent, active);
        label.text = text;
        return label;
    }

    public static UISprite Sprite(string name, GameObject parent, string spriteName = "", bool active = true)
    {
        UISprite sprite = Comp<UISprite>(name, parent, active);
        sprite.spriteName = spriteName;
        return sprite;
    }

    /// <summary>A button whose click runs the action, as an EventDelegate set in the inspector does.</summary>
    public static GameObject Button(string name, GameObject parent, Action onClick = null, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        UIButton button = go.AddComponent<UIButton>();
        if (onClick != null) EventDelegate.Add(button.onClick, () => onClick());
        return go;
    }

    /// <summary>A button that shows or hides an object (NGUI's UIActive).</summary>
    public static GameObject Toggle(string name, GameObject parent, GameObject target, bool state)
    {
        GameObject go = Obj(name, parent);
        UIActive active = go.AddComponent<UIActive>();
        active.activeObj = target;
        active.IsState = state;
        return go;
    }

    /// <summary>A button that sends a message to a target (NGUI's UIButtonMessage).</summary>
    public static GameObject Message(string name, GameObject parent, GameObject target, string function)
    {
        GameObject go = Obj(name, parent);
        UIButtonMessage message = go.AddComponent<UIButtonMessage>();
        message.target = target;
        message.functionName = function;
        return go;
    }

    /// <summary>A private serialized field, as the inspector sets it.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException("No field " + field + " on " + target.GetType());
    }

    /// <summary>A slot with an "Icon" sprite and a "Text" label, as the result panels read them.</summary>
    public static GameObject IconSlot(string name, GameObject parent)
    {
        GameObject slot = Obj(name, parent, false);
        Sprite("Icon", slot);
        Label("Text", slot);
        return slot;
    }

    /// <summary>The buttons and labels every Dialog has.</summary>
    public static T MakeDialog<T>(string name, GameObject parent = null) where T : Dialog
    {
        GameObject go = Obj(name, parent);
        T dialog = go.AddComponent<T>();
        Set(dialog, "titleLabel", Label("Title", go));
        Set(dialog, "bodyLabel", Label("Body", go));
        foreach (string b in new[] { "yes", "no", "ok" })
        {
            GameObject button = Message(name + "_" + b, go, go, char.ToUpper(b[0]) + b.Substring(1) + "Clicked");
            Set(dialog, b + "Button", button);
            Set(dialog, b + "ButtonLabel", Label("Label", button));
        }
        return dialog;
    }

    public static void Finish()
    {
        foreach (KeyValuePair<GameObject, bool> root in roots) root.Key.SetActive(root.Value);
        roots.Clear();
    }
}
