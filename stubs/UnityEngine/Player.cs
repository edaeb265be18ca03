// Stand-in of the Unity engine, which is not rebuilt: the frame loop that the host drives, input,
// the application, saved preferences, the log and the screen capture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // The host's part: each Tick is one frame.
    public static class Player
    {
        internal static double time;
        internal static int frame;
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();

        public static void Tick(float seconds)
        {
            time += seconds;
            foreach (MonoBehaviour behaviour in Running())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    behaviour.Send("Update");
            foreach (Routine routine in routines.ToArray())
                if (routines.Contains(routine) && routine.frame < frame && routine.resumeAt <= time + 1e-6 && routine.owner.gameObject.activeInHierarchy)
                    routine.Step();
            foreach (GameObject gameObject in destroyQueue.ToArray())
                gameObject.DestroyNow();
            destroyQueue.Clear();
            routines.RemoveAll(r => r.owner == null);
            Input.EndFrame();
            frame++;
        }

        static MonoBehaviour[] Running()
        {
            behaviours.RemoveAll(b => b == null);
            return behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToArray();
        }

        // Every object goes, as on a scene change.
        public static void Unload()
        {
            foreach (GameObject gameObject in GameObject.all.ToArray())
                gameObject.DestroyNow();
            behaviours.Clear();
            routines.Clear();
            destroyQueue.Clear();
        }
    }

    public static class Input
    {
        static bool buttonDown;
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;

        // Host side: the left button goes down at that screen point in the next frame.
        public static void Press(Vector3 position)
        {
            mousePosition = position;
            buttonDown = true;
        }

        internal static void EndFrame() => buttonDown = false;
    }

    public static class Application
    {
        public static bool isEditor;
        public static string identifier = "";
        public static readonly List<string> openedURLs = new List<string>();
        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-stand-in-persistent-data")).FullName;

        // The phone would open it; here it is recorded and printed.
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void Save() { }
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The renderer is not rebuilt: a capture is a blank 1x1 PNG.
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename) =>
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
    }
}
