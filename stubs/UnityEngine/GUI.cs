// Stand-in for the Unity engine: the immediate-mode GUI. Each frame's controls are listed, the
// clickable ones numbered in drawing order; the host's click, type and slide act on the numbered
// control in the next frame, and each control returns what Unity's would. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public bool wordWrap;
        public Vector2 contentOffset;

        /// <summary>
        /// The name is ignored and a fresh default style comes back; Unity looks the name up among
        /// the current skin's styles.
        /// </summary>
        public static implicit operator GUIStyle(string styleName) => new GUIStyle();

        /// <summary>Measured as 8 pixels a character and 20 a line.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            int widest = 0;
            foreach (string line in lines)
                widest = Math.Max(widest, line.Length);
            return new Vector2(widest * 8, lines.Length * 20);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            int perLine = Math.Max(1, (int)(width / 8)), rows = 0;
            foreach (string line in (content.text ?? "").Split('\n'))
                rows += Math.Max(1, (line.Length + perLine - 1) / perLine);
            return rows * 20;
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle(), textArea = new GUIStyle();
    }

    public class GUILayoutOption { }

    public static class GUI
    {
        private static GUISkin current;
        private static readonly GUISkin defaultSkin = new GUISkin();
        private static int next, click = -1, type = -1, slide = -1, pendingClick = -1, pendingType = -1, pendingSlide = -1;
        private static string typed, pendingTyped;
        private static float slid, pendingSlid;

        public static Matrix4x4 matrix;
        public static bool enabled = true;
        public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }

        /// <summary>Host use: what the last frame drew, one line a control, label, box or texture.</summary>
        public static List<string> Listing { get; private set; } = new List<string>();

        /// <summary>Host use: acts on numbered control n in the next frame.</summary>
        public static void Click(int n) { pendingClick = n; }
        public static void Type(int n, string text) { pendingType = n; pendingTyped = text; }
        public static void Slide(int n, float value) { pendingSlide = n; pendingSlid = value; }

        internal static void BeginFrame()
        {
            Listing = new List<string>();
            next = 0;
            enabled = true;
            current = null;
            click = pendingClick; type = pendingType; typed = pendingTyped; slide = pendingSlide; slid = pendingSlid;
            pendingClick = pendingType = pendingSlide = -1;
        }

        internal static string Quote(string text) => "\"" + (text ?? "").Replace("\n", "\n      ") + "\"";

        private static int Control(string kind, string text, string state = "")
        {
            int id = next++;
            if (string.IsNullOrEmpty(text) && current != null && current.name != null)
                state += " (" + current.name + ")";
            Listing.Add("[" + id + "] " + kind + " " + Quote(text) + state + (enabled ? "" : " (disabled)"));
            return id;
        }

        private static bool Clicked(int id) => enabled && click == id;
        private static float Slid(int id, float value, float low, float high) =>
            enabled && slide == id ? Math.Max(Math.Min(low, high), Math.Min(Math.Max(low, high), slid)) : value;

        public static bool Button(Rect position, string text) => Clicked(Control("button", text));

        public static bool Toggle(Rect position, bool value, string text) =>
            Clicked(Control("toggle", text, value ? " on" : " off")) ? !value : value;

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
                if (Clicked(Control("grid", texts[i], i == selected ? " selected" : "")))
                    result = i;
            return result;
        }

        public static string TextField(Rect position, string text) => TextField(position, text, int.MaxValue);

        public static string TextField(Rect position, string text, int maxLength)
        {
            int id = Control("field", text);
            if (!enabled || type != id)
                return text;
            return typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) =>
            Slid(Control("slider", value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)), value, leftValue, rightValue);

        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue) =>
            Slid(Control("scrollbar", value.ToString("0", System.Globalization.CultureInfo.InvariantCulture)), value, topValue, bottomValue);

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            int id = Control("scroll", scrollPosition.y.ToString("0", System.Globalization.CultureInfo.InvariantCulture));
            scrollPosition.y = Slid(id, scrollPosition.y, 0, Math.Max(0, viewRect.height - position.height));
            return scrollPosition;
        }

        public static void EndScrollView() { }
        /// <summary>
        /// Does nothing here; Unity offsets and clips the controls drawn between BeginGroup and
        /// EndGroup.
        /// </summary>
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }

        public static void Label(Rect position, string text) => Listing.Add("label " + Quote(text));
        /// <summary>
        /// The style is ignored; Unity draws the label with it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => Label(position, text);
        public static void Box(Rect position, string text) => Listing.Add("box " + Quote(text));
        public static void Box(Rect position, Texture image, GUIStyle style) => Listing.Add("texture " + Quote(image ? image.name : ""));
    }

    public static class GUILayout
    {
        /// <summary>
        /// Width and Height give empty options that every call here ignores; Unity's constrain the
        /// layout.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption Height(float height) => new GUILayoutOption();
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        /// <summary>
        /// Returns the position unchanged and lists no control, so Slide cannot act on it; Unity's
        /// returns the position as the user scrolled it.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
        public static void Label(string text, GUIStyle style) => GUI.Label(default(Rect), text);
    }
}
