// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI that records labels/buttons for the host
// and answers Engine.ClickGui; nothing is drawn. Not Unity's code.
using System;

namespace UnityEngine
{
    public class GUIStyle { }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    public static class GUI
    {
        internal static bool ButtonPressed(string text)
        {
            Engine.guiButtons.Add(text);
            return Engine.ConsumeClick(text);
        }
        internal static void AddLabel(string text) => Engine.guiLabels.Add(text);
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) => GUI.ButtonPressed(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.AddLabel(text);
        /// <summary>
        /// BeginArea and EndArea do nothing in this stub; in Unity they confine the layout calls
        /// between them to the given screen rectangle.
        /// </summary>
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static GUILayoutOption Width(float width) => new GUILayoutOption("width", width);
        public static GUILayoutOption Height(float height) => new GUILayoutOption("height", height);
    }
}
