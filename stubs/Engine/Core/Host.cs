// Stand-in for the engine: host services (Debug, PlayerPrefs, Input, Screen, Camera, Cursor, Physics, GUI, Resources).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("Log", Text(message)); }
        /// <summary>
        /// Unity keeps the message text as given and records the log type separately, while this
        /// stub puts Warning: or Error: in front of the printed line.
        /// </summary>
        public static void LogWarning(object message) { Write("Warning", "Warning: " + Text(message)); }
        public static void LogError(object message) { Write("Error", "Error: " + Text(message)); }
        public static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e); }
        static string Text(object message) => message?.ToString() ?? "Null";
        // Printed, and handed to the runtime console as one of its logs, typed by its kind.
        static void Write(string type, string line)
        {
            Console.Out.WriteLine(line);
            RTC.Core.RTConsole.Instance.Logger.Add(new RTC.Base.Log { Type = type });
        }
    }

    public static class PlayerPrefs
    {
        // Stand-in only: the file the preferences are kept in (lines "key<TAB>i|s<TAB>value").
        public static string path = "playerprefs.txt";
        static Dictionary<string, object> values;
        static string loadedPath;

        static Dictionary<string, object> Values()
        {
            if (values != null && loadedPath == path) return values;
            values = new Dictionary<string, object>();
            loadedPath = path;
            if (System.IO.File.Exists(path))
                foreach (var line in System.IO.File.ReadAllLines(path))
                {
                    var p = line.Split('\t');
                    if (p.Length != 3) continue;
                    if (p[1] == "i" && int.TryParse(p[2], out int i)) values[Unescape(p[0])] = i;
                    else if (p[1] == "s") values[Unescape(p[0])] = Unescape(p[2]);
                }
            return values;
        }
        static void Set(string key, object v)
        {
            Values()[key] = v;
            // Every change is written to the file at once, while Unity writes preferences out on
            // PlayerPrefs.Save or when the application quits.
            System.IO.File.WriteAllLines(path, values.Select(kv => Escape(kv.Key) + (kv.Value is int ? "\ti\t" : "\ts\t") + Escape(kv.Value.ToString())));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) => Values().TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public enum KeyCode { Tab = 9, Return = 13, Delete = 127, LeftShift = 304 }
    public enum TouchPhase { Moved, Stationary }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Requested state changes are applied one per frame, so every press and release is seen by one Update.
        static readonly Dictionary<int, Queue<bool>> buttonQueue = new Dictionary<int, Queue<bool>>();
        static readonly Dictionary<KeyCode, Queue<bool>> keyQueue = new Dictionary<KeyCode, Queue<bool>>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static float scrollNext, scroll;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !buttonsBefore.Contains(button);
        public static bool GetMouseButtonUp(int button) => !buttons.Contains(button) && buttonsBefore.Contains(button);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !keysBefore.Contains(key);
        /// <summary>
        /// Any other axis gives 0 here, while Unity reads configured axes such as Horizontal and
        /// throws for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;
        static Vector2[] held = new Vector2[0];

        // Stand-in only: the player feeds these.
        public static void SetMousePosition(Vector3 px) { mousePosition = px; }
        public static void SetMouseButton(int button, bool down) { Enqueue(buttonQueue, button, down); }
        public static void PressKey(KeyCode key) { Enqueue(keyQueue, key, true); Enqueue(keyQueue, key, false); }
        public static void SetMouseScroll(float dy) { scrollNext += dy; }
        public static void SetTouches(params Vector2[] positions) { held = positions; }

        static void Enqueue<T>(Dictionary<T, Queue<bool>> queues, T id, bool down)
        {
            if (!queues.TryGetValue(id, out var q)) queues[id] = q = new Queue<bool>();
            q.Enqueue(down);
        }
        static void Apply<T>(Dictionary<T, Queue<bool>> queues, HashSet<T> now, HashSet<T> before)
        {
            before.Clear();
            before.UnionWith(now);
            foreach (var kv in queues)
                if (kv.Value.Count > 0) { if (kv.Value.Dequeue()) now.Add(kv.Key); else now.Remove(kv.Key); }
        }
        internal static void NextFrame()
        {
            Apply(buttonQueue, buttons, buttonsBefore);
            Apply(keyQueue, keys, keysBefore);
            scroll = scrollNext;
            scrollNext = 0;
            var before = touches;
            touches = held.Select((p, k) => new Touch { position = p, phase = k < before.Length && before[k].position != p ? TouchPhase.Moved : TouchPhase.Stationary }).ToArray();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        /// <summary>
        /// Fixed at 96 here, while Unity reports the display's DPI, or 0 when it cannot tell.
        /// </summary>
        public static float dpi => 96;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        static Camera cached;

        // The enabled camera tagged MainCamera; one is made at (0,0,-10) if there is none.
        public static Camera main
        {
            get
            {
                if (cached && cached.enabled && cached.gameObject.activeInHierarchy && cached.gameObject.tag == "MainCamera") return cached;
                cached = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
                if (cached != null) return cached;
                // Unity returns null when no enabled camera is tagged MainCamera, while this stub
                // makes one instead.
                var g = new GameObject("Main Camera") { tag = "MainCamera" };
                g.transform.localPosition = new Vector3(0, 0, -10);
                return cached = g.AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This is always an unrotated orthographic projection here, while Unity also applies
            // the camera's rotation and, for a perspective camera, its field of view.
            float h = 2 * orthographicSize, w = h * pixelWidth / pixelHeight;
            var c = transform.position;
            return new Vector3(c.x + (p.x / pixelWidth - 0.5f) * w, c.y + (p.y / pixelHeight - 0.5f) * h, c.z + p.z);
        }
    }

    public enum CursorMode { Auto }
    public static class Cursor
    {
        /// <summary>
        /// Empty here, while in Unity this call sets the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class Application { }

    public enum SimulationMode { Script }
    public static class Physics
    {
        public static SimulationMode simulationMode { get; set; }
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn or scrolled here: the scroll position and text come back unchanged,
        /// while Unity returns what the user scrolled or typed.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) => scrollPosition;
        public static string TextArea(Rect position, string text) => text;
        public static void EndScrollView() { }
    }

    public static class Resources
    {
        // Every live instance, inactive ones included.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => GameObject.Search<T>(true);
    }
}
