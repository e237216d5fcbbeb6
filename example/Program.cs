// The start: does the engine's part for the game. It builds the scene, runs the player loop and
// reads the commands of ../shared/JOBS.md from standard input, one a line, printing the screen after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scene scene = new Scene();
        scene.Step();
        Console.Write(scene.Screen());
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(scene, line);
            Console.Write(scene.Screen());
        }
        // Unity writes the preferences out when the application quits.
        PlayerPrefs.Save();
        scene.rankServer.Stop();
    }

    public static void Run(Scene scene, string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                for (int i = int.Parse(rest); i > 0; i--)
                    scene.Step();
                break;
            case "tap":
                scene.Tap(rest);
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(rest, 0), 0, Number(rest, 1));
                break;
            case "type":
                scene.Type(rest);
                break;
            case "click":
                typeof(RuntimeUI).GetMethod(rest).Invoke(scene.ui, null);
                break;
            case "mouse":
                Input.axes["Mouse X"] = Number(rest, 0);
                Input.axes["Mouse Y"] = Number(rest, 1);
                scene.Step();
                Input.axes.Clear();
                scene.Step();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string text, int index)
    {
        return float.Parse(text.Split(' ', StringSplitOptions.RemoveEmptyEntries)[index], CultureInfo.InvariantCulture);
    }
}
