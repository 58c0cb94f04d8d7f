/*
 * Runs the game as a text console. Main registers the scenes, loads the one whose index is the
 * first argument (0 when none is given) and renders one frame. It then hands each line read from
 * standard input to Execute and renders one more frame, until input ends or Engine.Running turns
 * false. Execute maps the first word to an Engine input call and reports when a named target was
 * not found.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The console start: loads a scene (default 0, the menu) and runs one frame after each command
/// read from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Engine.LoadScene(args.Length > 0 ? int.Parse(args[0]) : 0);
        Engine.Frame();

        string line;
        while (Engine.Running && (line = Console.ReadLine()) != null)
        {
            Execute(line.Trim());
            Engine.Frame();
        }
    }

    static void Execute(string line)
    {
        // Splitting into at most two parts keeps spaces inside the target name, so "click Main
        // Panel" gives the command click and the name "Main Panel".
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Starts true so that empty lines and commands without a name never print the not-found
        // message; only click, hover, press and release can set it false.
        bool found = true;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "":
                break;
            case "click":
                found = Engine.Click(arg);
                break;
            case "hover":
                found = Engine.Hover(arg);
                break;
            case "press":
                found = Engine.Press(arg);
                break;
            case "release":
                found = Engine.Release(arg);
                break;
            case "key":
                if (Enum.TryParse(arg, out KeyCode key))
                    Engine.PressKey(key);
                else
                    Console.WriteLine("Unknown key: " + arg + " (keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")");
                break;
            case "wait":
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "show":
                Console.WriteLine("-- screen --");
                Console.Write(Engine.Screen());
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Unknown command: " + line + " (click, hover, press, release NAME; key KEY; wait SECONDS; show; quit)");
                break;
        }
        if (!found)
            Console.WriteLine("Nothing visible to " + words[0] + " named " + arg);
    }
}
