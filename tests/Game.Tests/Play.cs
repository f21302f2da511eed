using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host example does, on fresh prefs in a folder of the tests.</summary>
public static class Play
{
    public static void Fresh()
    {
        Restart();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "truck-game-tests-" + Environment.ProcessId);
        PlayerPrefs.DeleteAll();
        GameController.timeScale = 1f;
    }

    /// <summary>Ends the run as a process end does: objects and the analytics names read at start go.</summary>
    public static void Restart()
    {
        Engine.Reset();
        ComsumableAttHelper.ComsumableDic.Clear();
        TransactionAttHelper.transactionDic.Clear();
    }

    public static void StartGame()
    {
        Fresh();
        Host.Start();
    }

    /// <summary>A click, after which no script may have thrown.</summary>
    public static void Click(string path)
    {
        Assert.True(Host.Click(path), "no active object " + path);
        Assert.Empty(Engine.Exceptions);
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

    /// <summary>Runs the action while the billing side answers paid, as only a test may make it.</summary>
    public static void Paid(Action action)
    {
        AndroidJavaObject.PaymentAnswer = "ok";
        try
        {
            action();
        }
        finally
        {
            AndroidJavaObject.PaymentAnswer = "fail";
        }
    }

    /// <summary>The file server's stand-in on a port that no other process holds.</summary>
    public static FileServer Server()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new FileServer(port);
    }

    /// <summary>Runs the action with the game pointed at a server address.</summary>
    public static void Online(string url, Action action)
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        try
        {
            action();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        }
    }

    /// <summary>What the game logged while the action ran.</summary>
    public static string Log(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter error = Console.Error;
        Console.SetError(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetError(error);
        }
        return log.ToString();
    }
}
