// Stands in for Unity's runtime services the scripts call: input, screen, time, coroutine waits,
// PlayerPrefs, Application, Cursor, Debug, AudioSource, Rigidbody2D and SceneManager.
using System.Globalization;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    /// <summary>The host presses a key or a mouse button for one frame and moves the mouse.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Floats kept in a file in the working directory: written by Save, read at the first Get.</summary>
    public static class PlayerPrefs
    {
        public const string File = "PlayerPrefs.txt";
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values => values ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(line => line.Split('='))
                .ToDictionary(kv => kv[0], kv => float.Parse(kv[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetFloat(string key, float value) => Values[key] = value;

        public static void Save() =>
            System.IO.File.WriteAllLines(File, Values.Select(kv => kv.Key + "=" + kv.Value.ToString("R", CultureInfo.InvariantCulture)));

        internal static void Forget() => values = null;
    }

    public static class Application
    {
        public static string dataPath => Environment.CurrentDirectory;
        /// <summary>Marks the game as quitting; the host obeys.</summary>
        public static void Quit() => Host.Quitting = true;
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>No sound device here: Play marks the source playing and volume is kept.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Moved by its velocity every frame: the whole physics the cars need.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>Loads and unloads take effect at the start of the next frame; the host builds each scene by its name.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) =>
            Host.pending.Add(() => Host.Load(sceneName, mode == LoadSceneMode.Single));

        public static void UnloadSceneAsync(string sceneName) => Host.pending.Add(() => Host.Unload(sceneName));
    }
}
