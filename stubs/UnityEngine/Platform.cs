// Stand-in for the Unity engine's platform services: time, input, stored preferences, the
// application, the device and the network. What a device would do is printed as a line.
// The host sets the input through Input's setters, mouseHeld and axes, and reads Application.quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            // Every frame lasts a fixed 0.02 seconds of game time, scaled by timeScale. In Unity,
            // deltaTime is the measured time since the last frame.
            deltaTime = 0.02f * timeScale;
            time += deltaTime;
        }
    }

    public class Gyroscope
    {
        public bool enabled;
    }

    public static class Input
    {
        public static bool mouseHeld;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool down, heldBefore;

        public static Vector3 acceleration { get; set; }
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get; } = new Gyroscope();

        /// <summary>
        /// Only button 0 is ever reported pressed in this stub. Unity also reports the right and
        /// middle buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }

        internal static void Advance()
        {
            down = mouseHeld && !heldBefore;
            heldBefore = mouseHeld;
        }
    }

    // Kept in a plain key=value file, read on first use and written by Save.
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, string>();
                    if (File.Exists(path))
                        foreach (string line in File.ReadAllLines(path))
                            if (line.Contains('='))
                                data[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return data;
            }
        }

        public static string GetString(string key, string defaultValue) { return Data.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static int GetInt(string key, int defaultValue) { return int.TryParse(GetString(key, null), out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Data[key] = value.ToString(); }
        public static void Save() { File.WriteAllLines(path, Data.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Application
    {
        public static bool isPlaying = true;
        public static bool quit;

        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        public static void Quit()
        {
            Console.WriteLine("[Quit]");
            quit = true;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        public static void Vibrate() { Console.WriteLine("[Vibrate]"); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("[Log] " + message); }
        public static void LogError(object message) { Console.WriteLine("[Error] " + message); }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // Posts the form at once; isDone turns true when the reply or the failure is in. Dispose
    // cancels a post still under way.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public WWW(string url, WWWForm form) { Post(url, form); }

        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public string text { get; private set; }

        public void Dispose() { cancel.Cancel(); }

        async void Post(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage reply = await client.PostAsync(url, new FormUrlEncodedContent(form.fields), cancel.Token);
                text = await reply.Content.ReadAsStringAsync();
                if (!reply.IsSuccessStatusCode)
                    error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }
}
