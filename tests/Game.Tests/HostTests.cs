/*
 * Drives the console host end to end: Run resets the engine but keeps saved prefs, feeds the
 * command text as standard input, captures standard output and returns it. The test plays a level
 * in one run and checks that a second run still shows the spent stamina and the coin count.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HostTests
{
    private static string Run(string commands)
    {
        Play.Restart();
        Application.persistentDataPath = Application.persistentDataPath;
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter shown = new StringWriter();
        Console.SetIn(new StringReader(commands));
        Console.SetOut(shown);
        try
        {
            Host.Main();
        }
        finally
        {
            // Restored in finally so that later tests keep the real console even when Main throws.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        return shown.ToString();
    }

    [Fact]
    public void TheHostPlaysALevelFromTypedCommandsAndASecondRunKeepsTheCounts()
    {
        Play.Fresh();
        PlayerPrefs.Save();
        string first = Run("show\nclick Level_0_0\nclick btnNormalStart\nwait 2\nshow\nquit\n");
        Assert.Contains("--- LevelSelect", first);
        Assert.Contains("LevelSelectPanel/lblTili: 10/10", first);
        Assert.Contains("--- ChaseScene", first);
        Assert.Contains("Hud/lblHudCoins: 1000", first);
        string second = Run("show\nkey Escape\nwait 0.1\n");
        // 9/10 follows from the one point the first run spent, which survives because Run calls
        // Restart rather than Fresh.
        Assert.Contains("LevelSelectPanel/lblTili: 9/10", second);
        Assert.Contains("LevelSelectPanel/lblCoins: 1000", second);
        Assert.True(Engine.QuitRequested);
    }
}
