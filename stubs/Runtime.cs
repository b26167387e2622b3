// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Holds frame timing, input, screen size and saved preferences in static state that the host
    /// drives between frames: it defines buttons and axes, queues presses that BeginFrame applies,
    /// and preferences load from a text file on first use and are written back by Save or Quit.
    /// </summary>
    public static class Time
    {
        public static float deltaTime
        {
            get { return Engine.itsDeltaTime; }
        }

        public static float time
        {
            get { return (float)Engine.itsTime; }
        }

        public static int frameCount
        {
            get { return Engine.itsFrameCount; }
        }
    }

    // Buttons and axes are those the host declares, as the engine's input settings do; the host
    // drives their state between frames.
    public static class Input
    {
        private sealed class Button
        {
            internal bool itsHeld;
            internal int itsDownFrame = -1;
        }

        private static readonly Dictionary<string, Button> itsButtons = new Dictionary<string, Button>();
        private static readonly Dictionary<string, float> itsAxes = new Dictionary<string, float>();
        private static readonly List<string> itsPressed = new List<string>();
        private static readonly List<string> itsReleased = new List<string>();
        private static int itsResetFrame = -1;

        internal static void Define(IEnumerable<string> buttons, IEnumerable<string> axes)
        {
            foreach (string b in buttons)
                itsButtons[b] = new Button();
            foreach (string a in axes)
                itsAxes[a] = 0;
        }

        private static Button Get(string name)
        {
            if (name == null || !itsButtons.TryGetValue(name, out Button b))
                throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return b;
        }

        internal static void Press(string name, bool once)
        {
            Get(name);
            itsPressed.Add(name);
            if (once)
                itsReleased.Add(name);
        }

        internal static void Release(string name)
        {
            Get(name).itsHeld = false;
        }

        internal static void SetAxis(string name, float value)
        {
            if (!itsAxes.ContainsKey(name))
                throw new ArgumentException("Input Axis " + name + " is not setup.");
            itsAxes[name] = Mathf.Clamp(value, -1f, 1f);
        }

        // A press queued by the host goes down at the start of the next frame; a one-frame press
        // comes up again at the start of the frame after.
        internal static void BeginFrame()
        {
            foreach (string name in itsReleased.ToArray())
            {
                if (itsPressed.Contains(name))
                    continue;
                itsButtons[name].itsHeld = false;
                itsReleased.Remove(name);
            }
            foreach (string name in itsPressed)
            {
                Button b = itsButtons[name];
                b.itsHeld = true;
                b.itsDownFrame = Engine.itsFrameCount;
            }
            itsPressed.Clear();
        }

        internal static void Clear()
        {
            foreach (Button b in itsButtons.Values)
            {
                b.itsHeld = false;
                b.itsDownFrame = -1;
            }
            foreach (string a in new List<string>(itsAxes.Keys))
                itsAxes[a] = 0;
            itsPressed.Clear();
            itsReleased.Clear();
        }

        private static bool IsReset
        {
            get { return itsResetFrame == Engine.itsFrameCount; }
        }

        public static bool GetButton(string buttonName)
        {
            Button b = Get(buttonName);
            return !IsReset && b.itsHeld;
        }

        public static bool GetButtonDown(string buttonName)
        {
            Button b = Get(buttonName);
            return !IsReset && b.itsHeld && b.itsDownFrame == Engine.itsFrameCount;
        }

        /// <summary>
        /// Returns the last value set, clamped to -1..1, at once; Unity smooths keyboard and
        /// joystick axes toward their target using each axis's sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (!itsAxes.TryGetValue(axisName, out float value))
                throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return IsReset ? 0 : value;
        }

        public static void ResetInputAxes()
        {
            itsResetFrame = Engine.itsFrameCount;
        }
    }

    public static class Screen
    {
        internal static int itsWidth = 800;
        internal static int itsHeight = 600;

        public static int width
        {
            get { return itsWidth; }
        }

        public static int height
        {
            get { return itsHeight; }
        }
    }

    public static class Application
    {
        internal static bool itsQuitRequested;

        /// <summary>
        /// Always false here; Unity gives true while running inside the editor.
        /// </summary>
        public static bool isEditor
        {
            get { return false; }
        }

        // The engine writes the prefs to disk when the application quits.
        public static void Quit()
        {
            // Only raises a flag for the host and saves; Unity's player shuts down, and in the
            // editor the call is ignored.
            itsQuitRequested = true;
            PlayerPrefs.Save();
        }
    }

    public static class Debug
    {
        public static void Break()
        {
            // Reports to the host rather than pausing the editor as Unity does.
            Host.Report("Debug.Break");
        }
    }

    // Kept in memory; Save writes them to a text file, one "key<TAB>type<TAB>value" a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> itsValues;
        internal static string itsPath;

        internal static string DefaultPath()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (!string.IsNullOrEmpty(path))
                return path;
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".playerprefs");
        }

        internal static void Load(string path)
        {
            itsPath = path;
            itsValues = new Dictionary<string, object>();
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                string key = Unescape(parts[0]);
                string value = Unescape(parts[2]);
                switch (parts[1])
                {
                    case "i": itsValues[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "f": itsValues[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: itsValues[key] = value; break;
                }
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (itsValues == null)
                    Load(DefaultPath());
                return itsValues;
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int n = 0; n < s.Length; n++)
            {
                if (s[n] == '\\' && n + 1 < s.Length)
                {
                    char c = s[++n];
                    b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else
                    b.Append(s[n]);
            }
            return b.ToString();
        }

        public static void Save()
        {
            StringBuilder b = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in Values)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                b.Append(Escape(pair.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(itsPath));
            Directory.CreateDirectory(dir);
            File.WriteAllText(itsPath, b.ToString(), new UTF8Encoding(false));
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }
    }
}
