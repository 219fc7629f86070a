// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI that records labels/buttons for the host
// and answers Engine.ClickGui; nothing is drawn. Not Unity's code.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        internal static bool ButtonPressed(string text)
        {
            Engine.guiButtons.Add(text);
            return Engine.ConsumeClick(text);
        }
        internal static void AddLabel(string text) => Engine.guiLabels.Add(text);

        public static bool Button(Rect position, string text) => ButtonPressed(text);
        public static bool Button(Rect position, string text, GUIStyle style) => ButtonPressed(text);
        public static void Label(Rect position, string text) => AddLabel(text);
        public static void Label(Rect position, string text, GUIStyle style) => AddLabel(text);
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.ButtonPressed(text);
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.ButtonPressed(text);
        public static void Label(string text, params GUILayoutOption[] options) => GUI.AddLabel(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.AddLabel(text);
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
    }
}
