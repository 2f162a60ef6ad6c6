// The start: plays the part of the Unity player. It loads scene 0, then reads one command a line
// from standard input and runs a frame after each (see README.md for the commands).
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class GameStart
{
    public static void Main()
    {
        // Boot loads scene 0 and runs two frames, so the main menu has started before the first
        // command is read.
        Boot();
        string line;
        // The loop stops at the end of input, or at a line that reads "quit" once its spaces are
        // trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
        }
    }

    /// <summary>Loads the splash scene and runs frames until the main menu has started.</summary>
    public static void Boot()
    {
        SceneRunner.buildScene = Scenes.Build;
        SceneRunner.Load(0);
        SceneRunner.Frame();
        SceneRunner.Frame();
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries treats runs of spaces as one gap, so a blank line yields no words and
        // returns without running a frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Rejoins every word after the command with single spaces. For example, "click
        // OnMission_3" gives "OnMission_3", and a one-word command gives an empty string.
        string rest = string.Join(" ", words, 1, words.Length - 1);
        switch (words[0])
        {
            case "click":
                Click(rest);
                break;
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                break;
            case "tap":
                Input.Tap();
                break;
            case "axis":
                // The last word is the value and the words between are the axis name. For example,
                // "axis Move X 0.5" sets axis "Move X" to 0.5. The invariant culture makes '.' the
                // decimal mark.
                Touch().SetAxis(string.Join(" ", words, 1, words.Length - 2), float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture));
                break;
            case "press":
                Touch().Press(rest);
                break;
            case "release":
                Touch().Release(rest);
                break;
            case "wait":
                // Runs its own frames and returns, so no extra frame follows. For example, "wait
                // 0.1" runs 6 frames.
                SceneRunner.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                return;
        }
        // One frame after each command, so a press or tap set for frameCount + 1 lands on this
        // frame.
        SceneRunner.Frame();
    }

    /// <summary>A UI button: calls the public method on the first active behaviour that has it.</summary>
    static void Click(string method)
    {
        foreach (GameObject g in SceneRunner.Objects)
        {
            if (!g.activeInHierarchy) continue;
            foreach (Component c in g.components.ToArray())
            {
                if (!(c is MonoBehaviour b)) continue;
                // Only a public, parameterless instance method matches. The first match in scene
                // and component order is invoked, and the search stops there.
                MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (m == null) continue;
                m.Invoke(b, null);
                return;
            }
        }
        Console.WriteLine("no active button for " + method);
    }

    static TouchController Touch()
    {
        foreach (GameObject g in SceneRunner.Objects)
            if (g.GetComponent<TouchController>() != null) return g.GetComponent<TouchController>();
        return null;
    }

    /// <summary>The scene number and what is on screen: active objects, labels, sliders, sprites and
    /// the sound volume.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        var names = new StringBuilder();
        text.AppendLine("scene " + SceneRunner.loadedLevel);
        foreach (GameObject g in SceneRunner.Objects)
        {
            if (!g.activeInHierarchy) continue;
            // Names are joined with ", " while the component lines are written, and they are
            // printed together after the loop.
            names.Append(names.Length == 0 ? "" : ", ").Append(g.name);
            if (g.GetComponent<UILabel>() != null) text.AppendLine("label " + g.name + ": " + g.GetComponent<UILabel>().text);
            // "0.##" prints at most two decimals. For example, 0.5 prints as "0.5" and 1 prints as
            // "1".
            if (g.GetComponent<UISlider>() != null) text.AppendLine("slider " + g.name + ": " + g.GetComponent<UISlider>().value.ToString("0.##", CultureInfo.InvariantCulture));
            if (g.GetComponent<UISprite>() != null) text.AppendLine("sprite " + g.name + ": " + g.GetComponent<UISprite>().color);
            if (g.GetComponent<Image>() != null) text.AppendLine("sprite " + g.name + ": " + g.GetComponent<Image>().sprite);
        }
        text.AppendLine("objects: " + names);
        text.AppendLine("volume " + AudioListener.volume.ToString("0.##", CultureInfo.InvariantCulture));
        return text.ToString();
    }
}
