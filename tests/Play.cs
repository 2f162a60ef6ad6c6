using System;
using System.IO;
using GlobalInfo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does, with no saved progress, and types its commands.</summary>
public static class Play
{
    public static StringWriter Output;

    public static void Start(int maxLevels = 0)
    {
        File.Delete(PlayerPrefs.FileName);
        if (maxLevels > 0) PlayerPrefs.SetInt("MaxLevels", maxLevels);
        MainGameInfo.soundFlag = true;
        Output = new StringWriter();
        Console.SetOut(Output);
        GameStart.Boot();
    }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) GameStart.Command(command);
    }

    public static string Show() { return GameStart.Show(); }
}
