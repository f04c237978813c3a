// Stand-in for Unity 4's immediate-mode GUI (GUI, Event) and PlayerPrefs. Each OnGUI pass records
// what it drew in screen coordinates; a Button returns true when the host clicked its label for
// that pass, a HorizontalSlider returns the host's value. PlayerPrefs live in a file (PLAYERPREFS,
// else playerprefs.txt in the working folder) and last across runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

    public class Event
    {
        public EventType type = EventType.Repaint;
        public KeyCode keyCode = KeyCode.None;
        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public static Event current { get; internal set; }
    }

    public static class GUI
    {
        internal sealed class Drawn { public string kind, text; public Rect rect; }
        internal static List<Drawn> Last = new List<Drawn>();
        static List<Drawn> drawing = new List<Drawn>();
        internal static readonly List<string> Clicks = new List<string>();
        internal static float? SliderValue;
        static readonly Stack<Vector2> groups = new Stack<Vector2>();
        static List<string> passClicks = new List<string>();
        static float? passSlider;

        internal static void BeginPass()
        {
            drawing = new List<Drawn>();
            groups.Clear();
            passClicks = new List<string>(Clicks); Clicks.Clear();
            passSlider = SliderValue; SliderValue = null;
            Event.current = new Event();
        }
        internal static void EndPass() { Last = drawing; }

        static Rect Record(string kind, Rect r, string text)
        {
            var offset = groups.Count > 0 ? groups.Peek() : Vector2.zero;
            var screen = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
            drawing.Add(new Drawn { kind = kind, text = text, rect = screen });
            return screen;
        }

        /// <summary>
        /// Box and Label only record the call for the host to read; unlike Unity, nothing is
        /// rendered on screen.
        /// </summary>
        public static void Box(Rect position, string text) { Record("Box", position, text); }
        public static void Label(Rect position, string text) { Record("Label", position, text); }
        /// <summary>
        /// Returns true only when the host queued a click with this exact label for the pass, and
        /// the first button with that label uses it up, whereas Unity reports a real mouse click on
        /// the button.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            Record("Button", position, text);
            int i = passClicks.IndexOf(text);
            if (i < 0) return false;
            passClicks.RemoveAt(i);
            return true;
        }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (passSlider.HasValue) { value = Mathf.Clamp(passSlider.Value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue)); passSlider = null; }
            Record("HorizontalSlider", position, value.ToString(CultureInfo.InvariantCulture));
            return value;
        }
        public static void BeginGroup(Rect position)
        {
            var screen = Record("Group", position, "");
            groups.Push(new Vector2(screen.x, screen.y));
        }
        public static void EndGroup() { if (groups.Count > 0) groups.Pop(); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        internal static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS") is string p && p.Length > 0 ? p : "playerprefs.txt"; }
        }

        internal static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        if (parts[0] == "int") values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                        else if (parts[0] == "float") values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                        else values[parts[1]] = parts[2];
                    }
                return values;
            }
        }

        internal static void Forget() { values = null; }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every set rewrites the whole file at once, where Unity keeps changes in memory until
            // PlayerPrefs.Save is called or the application quits.
            File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "int" : p.Value is float ? "float" : "string") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static int GetInt(string key) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static float GetFloat(string key) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : 0f; }
    }
}
