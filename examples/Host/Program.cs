// The host's part: does what Unity does for this game. It loads the first scene, steps frames on
// the stand-in clock, sends OnApplicationPause(false) at start as a phone does, and reads commands:
//   click NAME          the OnClick message to the active object of that name (or path a/b)
//   send NAME MESSAGE [ARG]  a message to an object, as an animation event does; ARG is a number,
//                       true/false or text
//   key NAME            presses a key (a KeyCode name, such as Escape, the back key) for one frame
//   wait SECONDS        lets the game run
//   show                prints the active labels' texts, sprites' names and textures' names
//   quit                leaves the game
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene("LoadingScene");
        Engine.Frame();
        foreach (UnityEngine.Object go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            ((GameObject)go).SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
        Engine.Step(1f);
    }

    /// <summary>An active object by name, or by a path whose first part is an active object's name.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject go = GameObject.Find(parts[0]);
        if (go == null || parts.Length == 1) return go;
        Transform child = go.transform.Find(parts[1]);
        return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
    }

    public static bool Click(string path)
    {
        return Send(path, "OnClick");
    }

    public static bool Send(string path, string message, object arg = null)
    {
        GameObject go = Find(path);
        if (go == null) return false;
        go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        return true;
    }

    /// <summary>The renderer's stand-in: what the active labels, sprites and textures show.</summary>
    public static List<string> Show()
    {
        var lines = new List<string>();
        foreach (UIWidget widget in UnityEngine.Object.FindObjectsOfType(typeof(UIWidget)).Cast<UIWidget>().Where(w => w.enabled))
        {
            if (widget is UILabel label && !string.IsNullOrEmpty(label.text)) lines.Add(PathOf(label.transform) + ": " + label.text);
            else if (widget is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) lines.Add(PathOf(sprite.transform) + " [" + sprite.spriteName + "]");
            else if (widget is UITexture texture && texture.mainTexture != null) lines.Add(PathOf(texture.transform) + " <" + texture.mainTexture.name + ">");
        }
        return lines;
    }

    private static object Argument(string word)
    {
        int i;
        float f;
        bool b;
        if (int.TryParse(word, out i)) return i;
        if (float.TryParse(word, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(word, out b)) return b;
        return word;
    }

    private static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            switch (words[0])
            {
                case "click":
                    if (words.Length < 2 || !Click(words[1])) Console.WriteLine("no active object " + (words.Length < 2 ? "" : words[1]));
                    break;
                case "send":
                    if (words.Length < 3 || !Send(words[1], words[2], words.Length > 3 ? Argument(words[3]) : null)) Console.WriteLine("no active object " + (words.Length < 2 ? "" : words[1]));
                    break;
                case "key":
                    KeyCode key;
                    if (words.Length > 1 && Enum.TryParse(words[1], out key))
                    {
                        Input.PressKey(key);
                        Engine.Frame();
                    }
                    else Console.WriteLine("no key " + (words.Length < 2 ? "" : words[1]));
                    break;
                case "wait":
                    float seconds;
                    Engine.Step(words.Length > 1 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds) ? seconds : 1f);
                    break;
                case "show":
                    Console.WriteLine("--- " + Application.loadedLevelName);
                    foreach (string shown in Show()) Console.WriteLine(shown);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: click NAME, send NAME MESSAGE, key NAME, wait SECONDS, show, quit");
                    break;
            }
        }
        Engine.Shutdown();
    }
}
