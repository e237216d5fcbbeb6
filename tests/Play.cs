// The example's scene, built once per test run (the scripts keep static state, as Unity loads a
// scene once a process), with what the stand-ins print, and the tests run in name order.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit.Abstractions;
using Xunit.Sdk;

public static class Play
{
    static readonly StringWriter output = new StringWriter();
    static Scene scene;

    public static Scene Scene
    {
        get
        {
            if (scene == null)
            {
                PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
                Console.SetOut(output);
                scene = new Scene();
                scene.Step();
            }
            return scene;
        }
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Program.Run(Scene, line);
    }

    // What was printed since the last call.
    public static string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static bool Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++)
            Scene.Step();
        return done();
    }

    // A launch of the example in its own process, in the folder that keeps its preferences.
    public static string Launch(string folder, string input)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(input);
            process.StandardInput.Close();
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return text;
        }
    }
}

public class ByName : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase
    {
        return testCases.OrderBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal);
    }
}
