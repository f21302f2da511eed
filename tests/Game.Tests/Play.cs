using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host example does, on fresh prefs in a folder of the tests.</summary>
public static class Play
{
    public static void Fresh()
    {
        Engine.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "truck-game-tests");
        PlayerPrefs.DeleteAll();
        GameController.timeScale = 1f;
    }

    public static void StartGame()
    {
        Fresh();
        Host.Start();
    }

    public static void Click(string path)
    {
        Assert.True(Host.Click(path), "no active object " + path);
    }

    public static T Get<T>(string path) where T : class
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no active object " + path);
        return go.GetComponent<T>();
    }

    public static string Text(string path)
    {
        return Get<UILabel>(path).text;
    }

    public static int Count(InventoryManager.ComsumableType type)
    {
        return InventoryManager.GetConsumableCount(type);
    }
}
