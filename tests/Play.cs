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

    /// <summary>Opens mission N from mission select and, unless told not to, skips the briefing.</summary>
    public static void Mission(int number, int maxLevels = 0, bool skip = true)
    {
        Start(maxLevels);
        Run("click OnPlayButtonPressed", "show", "click OnMission_" + number, "wait 0.1");
        if (skip) Run("tap", "wait 0.1");
    }

    /// <summary>Presses the fire button, holds it, lets it go and waits out the White Eagle's second.</summary>
    public static void Shoot(string hold = "0.4")
    {
        Run("press FireButton", "wait " + hold, "release FireButton", "wait 1");
    }

    /// <summary>Shoots the treasure box and the item in the line of fire, so the enemies stand next.</summary>
    public static void ClearLine()
    {
        Shoot();
        Shoot();
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static void Run(params string[] commands)
    {
        foreach (string command in commands) GameStart.Command(command);
    }

    public static string Show() { return GameStart.Show(); }
}
