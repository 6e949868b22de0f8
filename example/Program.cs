using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Does the engine player's part: loads the factory, runs it at 30 frames a second and turns typed
/// commands into the player's moves and key presses.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Run(Console.In);
    }

    /// <summary>
    /// Plays one game from the commands, one a line, until they run out or the game quits; Debug
    /// lines and everything the commands print go to standard output.
    /// </summary>
    public static void Run(TextReader commands)
    {
        FactoryScene.NewGame();
        Application.LoadLevel(FactoryScene.LevelName);
        // The level is built at the end of the first frame and starts in the second.
        RunFrames(2);

        string label = InteractionLabel();
        string line;
        while (!Engine.quit && (line = commands.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }

            if (words[0] == "goto" && words.Length > 1)
            {
                Goto(words[1], words.Length > 2 ? float.Parse(words[2], CultureInfo.InvariantCulture) : 1.5f);
            }
            else if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], out KeyCode key))
            {
                Engine.PressKey(key);
                RunFrames(1);
            }
            else if (words[0] == "wait" && words.Length > 1)
            {
                RunFrames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime));
            }
            else if (words[0] == "screen")
            {
                Screen();
            }
            else
            {
                Console.WriteLine("commands: goto NAME [DISTANCE], key E|P|O|Tab|Alpha2, wait SECONDS, screen");
            }

            if (InteractionLabel() != label)
            {
                label = InteractionLabel();
                Console.WriteLine("[label] " + label);
            }
        }
    }

    /// <summary>
    /// Stands the player DISTANCE in front of the object on its -z side, facing it, for one frame.
    /// </summary>
    static void Goto(string name, float distance)
    {
        GameObject player = GameObject.Find("PlayerController");
        if (!player.GetComponent<FirstPersonController>().movementEnabled)
        {
            Console.WriteLine("player is locked");
            return;
        }

        GameObject target = Find(name);
        if (!target)
        {
            Console.WriteLine("nothing called " + name);
            return;
        }

        player.transform.position = target.transform.position - new Vector3(0f, 0f, distance);
        player.transform.rotation = Quaternion.identity;
        RunFrames(1);
    }

    /// <summary>
    /// NAME, or PARENT/CHILD for a child of that name directly under the parent.
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        GameObject found = GameObject.Find(names[0]);
        for (int i = 1; i < names.Length && found; i++)
        {
            Transform child = found.transform.Find(names[i]);
            found = child ? child.gameObject : null;
        }
        return found;
    }

    /// <summary>
    /// Every enabled UI image as [NAME] and every enabled UI text as NAME: TEXT.
    /// </summary>
    static void Screen()
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            Image image = go.GetComponent<Image>();
            Text text = go.GetComponent<Text>();
            if (image && image.enabled)
            {
                Console.WriteLine("[" + go.name + "]");
            }
            if (text && text.enabled)
            {
                Console.WriteLine(go.name + ": " + text.text);
            }
        }
    }

    static string InteractionLabel()
    {
        GameObject label = GameObject.Find("InteractionLabel");
        return label ? label.GetComponent<Text>().text : string.Empty;
    }

    static void RunFrames(int count)
    {
        for (int i = 0; i < count && !Engine.quit; i++)
        {
            Engine.RunFrame(FrameTime);
        }
    }
}
