// Stand-in for the Unity engine (no part of the game): time, input, screen, application,
// PlayerPrefs, scene loading, logging, and the host API that drives it all.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        internal static float levelLoadTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;
    }

    /// <summary>
    /// The members are numbered in order from 0 here, while Unity gives them fixed codes (Backspace
    /// is 8, A is 97), so parsing by name matches Unity but casting a KeyCode to or from int does
    /// not.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl,
        Mouse0, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], lastMouse = new bool[3];
        internal static readonly bool[] nextMouse = new bool[3];
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly Dictionary<string, float> nextAxes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        internal static readonly HashSet<string> nextButtons = new HashSet<string>();
        static Touch[] currentTouches = new Touch[0];
        internal static Touch[] nextTouches = new Touch[0];
        internal static Vector3 nextMousePosition;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches => (Touch[])currentTouches.Clone();
        public static int touchCount => currentTouches.Length;
        public static Touch GetTouch(int i) => currentTouches[i];

        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k) && !lastKeys.Contains(k);
        public static bool GetKeyUp(KeyCode k) => !keys.Contains(k) && lastKeys.Contains(k);
        public static bool GetMouseButton(int b) => mouse[b];
        public static bool GetMouseButtonDown(int b) => mouse[b] && !lastMouse[b];
        public static bool GetMouseButtonUp(int b) => !mouse[b] && lastMouse[b];
        /// <summary>
        /// An axis that was never set reads 0 in this stub, while Unity throws an ArgumentException
        /// for an axis not defined in its input settings; the value is also returned as set, with
        /// none of Unity's smoothing. GetButton and GetButtonUp likewise give false instead of
        /// throwing for an unknown button name.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetButton(string name) => buttons.Contains(name);
        public static bool GetButtonUp(string name) => !buttons.Contains(name) && lastButtons.Contains(name);

        internal static void NextFrame()
        {
            lastKeys.Clear(); lastKeys.UnionWith(keys); keys.Clear(); keys.UnionWith(nextKeys);
            lastButtons.Clear(); lastButtons.UnionWith(buttons); buttons.Clear(); buttons.UnionWith(nextButtons);
            for (int i = 0; i < 3; i++) { lastMouse[i] = mouse[i]; mouse[i] = nextMouse[i]; }
            axes.Clear();
            foreach (var a in nextAxes) axes[a.Key] = a.Value;
            mousePosition = nextMousePosition;
            currentTouches = nextTouches;
            nextTouches = new Touch[0];
        }

        internal static void Reset()
        {
            nextKeys.Clear(); nextButtons.Clear(); nextAxes.Clear();
            for (int i = 0; i < 3; i++) nextMouse[i] = false;
            nextTouches = new Touch[0];
            nextMousePosition = Vector3.zero;
            NextFrame();
            NextFrame();
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Application
    {
        /// <summary>The host runs the game as a built player, never as the editor.</summary>
        public static bool isEditor => false;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static bool isQuitting { get; internal set; }
        /// <summary>
        /// Only the flag is set here: the frame loop and the process go on running, whereas Unity's
        /// built player shuts down.
        /// </summary>
        public static void Quit() { isQuitting = true; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static void Clear() { prefs.Clear(); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int def) => prefs.TryGetValue(key, out object v) && v is int i ? i : def;
        public static float GetFloat(string key) => GetFloat(key, 0);
        public static float GetFloat(string key, float def) => prefs.TryGetValue(key, out object v) && v is float f ? f : def;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string def) => prefs.TryGetValue(key, out object v) && v is string s ? s : def;
        public static void SetInt(string key, int v) { prefs[key] = v; }
        public static void SetFloat(string key, float v) { prefs[key] = v; }
        public static void SetString(string key, string v) { prefs[key] = v; }
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) { prefs.Remove(key); }
        /// <summary>
        /// Prefs live only in the in-memory dictionary here, so Save writes nothing to disk, unlike
        /// Unity, and Host.Reset empties them.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static readonly List<string> messages = new List<string>();
        /// <summary>
        /// Messages are only gathered in the list, not printed, while Unity writes them to the
        /// console and the player log.
        /// </summary>
        public static void Log(object message) { messages.Add(message?.ToString()); }
        public static void LogException(Exception ex)
        {
            messages.Add(ex.ToString());
            Console.Error.WriteLine(ex);
        }
    }

    /// <summary>
    /// The host's side of the stand-in (no Unity API): what the player loading a scene, the
    /// frame loop and the input devices would do.
    /// </summary>
    public static class Host
    {
        /// <summary>Clears every object, scene builder, PlayerPrefs, input and clock.</summary>
        public static void Reset()
        {
            Engine.Reset();
            PlayerPrefs.Clear();
            Input.Reset();
            Debug.messages.Clear();
            GUI.Reset();
            AudioListener.volume = 1;
            AudioListener.pause = false;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.levelLoadTime = 0;
            Time.realtimeSinceStartup = 0;
            Screen.SetResolution(1280, 720, false);
            Random.InitState(0);
            Application.isQuitting = false;
        }

        /// <summary>Registers the code that creates the objects of a scene.</summary>
        public static void RegisterScene(string name, Action builder) { Engine.builders[name] = builder; }

        /// <summary>Loads a scene now, as the player starting on it.</summary>
        public static void LoadScene(string name) { Engine.LoadNow(name); }

        /// <summary>Marks an object and its children as a prefab: outside the scene.</summary>
        public static GameObject MarkPrefab(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants()) t.gameObject.isPrefab = true;
            return go;
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt = 1f / 30) { Engine.Frame(dt); }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 30)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Frame(dt);
        }

        public static void SetKey(KeyCode key, bool down) { if (down) Input.nextKeys.Add(key); else Input.nextKeys.Remove(key); }
        public static void SetButton(string name, bool down) { if (down) Input.nextButtons.Add(name); else Input.nextButtons.Remove(name); }
        public static void SetAxis(string name, float value) { Input.nextAxes[name] = value; }
        public static void SetMouse(Vector3 position, bool leftDown)
        {
            Input.nextMousePosition = position;
            Input.nextMouse[0] = leftDown;
        }
        public static void SetTouches(params Touch[] touches) { Input.nextTouches = touches; }

        /// <summary>A key pressed for one frame and released in the next.</summary>
        public static void PressKey(KeyCode key)
        {
            SetKey(key, true); Step();
            SetKey(key, false); Step();
        }

        /// <summary>A mouse click and release over the named active object, as the main camera sees it.</summary>
        public static void Tap(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) throw new ArgumentException("no active object named " + name);
            Collider col = go.GetComponent<Collider>();
            Vector3 p = Camera.main.WorldToScreenPoint(col != null ? col.bounds.center : go.transform.position);
            SetMouse(p, true); Step();
            SetMouse(p, false); Step();
        }

        /// <summary>Sends a contact to both sides: OnTriggerEnter(Collider) or OnCollisionEnter(Collision).</summary>
        public static void Contact(GameObject a, GameObject b, bool trigger)
        {
            Deliver(a, b, trigger);
            Deliver(b, a, trigger);
        }

        static void Deliver(GameObject to, GameObject other, bool trigger)
        {
            if (to.destroyed || !to.activeInHierarchy) return;
            Collider col = other.GetComponent<Collider>();
            object arg = trigger ? col : new Collision(other, col);
            foreach (MonoBehaviour b in to.GetComponents<MonoBehaviour>())
                if (b.enabled) Engine.Send(b, trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.pendingScene = name; }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
