// Stands in for the Unity engine: the player loop that calls the scripts, scene loading, input, time,
// the application and the log. Engine holds the few hooks that the host program needs to play the
// host's part; the rest keeps Unity's names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string nextScene;
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        public static int frameCount;
        public static bool quit;

        static IEnumerable<MonoBehaviour> Live() => objects.ToArray()
            .Where(o => !o.destroyed && o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray())
            .Where(b => b.enabled && !b.destroyed);

        public static void Frame()
        {
            frameCount++;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in Live())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Message("Start");
                }
            foreach (MonoBehaviour behaviour in Live()) if (behaviour.started) behaviour.Message("Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.owner.destroyed || (routine.frame < frameCount && !Step(routine.steps))) routines.Remove(routine);
            if (nextScene != null) Load();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !quit; i++) Frame();
        }

        internal static bool Step(IEnumerator steps)
        {
            try
            {
                return steps.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        // At the end of the frame every object goes but those given to DontDestroyOnLoad, and the
        // host's builder makes the named scene.
        static void Load()
        {
            string name = nextScene;
            nextScene = null;
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.persistent).ToList()) Object.Destroy(o);
            sceneName = name;
            scenes[name]();
            foreach (MonoBehaviour behaviour in objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => !b.awoken)) behaviour.Awaken();
        }

        // Takes a prefab out of the scene: it is an asset that only Instantiate copies.
        public static GameObject Prefab(GameObject asset)
        {
            objects.Remove(asset);
            foreach (Transform child in asset.transform.children) Prefab(child.gameObject);
            return asset;
        }

        public static void Broadcast(string methodName, object value = null)
        {
            foreach (GameObject o in objects.Where(o => o.activeInHierarchy).ToList()) o.SendMessage(methodName, value);
        }

        public static void Reset()
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList()) Object.Destroy(o);
            routines.Clear();
            nextScene = null;
            quit = false;
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // The host presses a key; it is down in the next frame only.
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    public static class Application
    {
        public static string version => "1.0";

        // Stands in for the phone's browser: prints the address and opens nothing.
        public static void OpenURL(string url) => Console.WriteLine("Browser opens " + url);

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class SpaceAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;
    }
}
