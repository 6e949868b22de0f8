using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in keeps the game in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the start program, as the README runs it, and reads what the player sees.
/// </summary>
static class Game
{
    public const string FadeIn = "wait 1";
    public const string ClockIn = "goto ClockInButton\nkey E";
    public const string ClockOut = "goto ClockOutButton\nkey E";
    public const string MakePart1 = "goto PartMaker1/PowerButton\nkey E\nwait 3.2\ngoto RawMaterial1\nkey E\ngoto PartMaker1/RawMaterialSlot\nkey E\nwait 8.2";
    public const string FillSlot1 = "goto Part1(Clone)\nkey E\ngoto WidgetMaker/PartSlot1\nkey E";
    public const string MakeWidget = "goto MakeWidgetButton\nkey E\nwait 1\nwait 15";
    public const string Ship = "goto ShipWidgetsButton\nkey E\nwait 12";

    public static string LoadWidget(int slot)
    {
        return "goto WidgetConveyerSystem\nkey E\ngoto ShippingTray/WidgetShippingSlot" + slot + "\nkey E";
    }

    /// <summary>
    /// Starts a new game, runs the commands (a string may hold several lines) and returns what the
    /// program printed.
    /// </summary>
    public static string Play(params string[] commands)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            Program.Run(new StringReader(string.Join("\n", commands)));
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string[] Lines(string output)
    {
        return output.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
    }

    public static T Get<T>(string path)
    {
        return Program.Find(path).GetComponent<T>();
    }

    public static bool IsAt(Component thing, string path)
    {
        return Vector3.Distance(thing.transform.position, Program.Find(path).transform.position) < 0.01f;
    }

    public static string Text(string name)
    {
        return Get<UnityEngine.UI.Text>(name).text;
    }

    public static int Count(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Count(go => go.name == name);
    }
}
