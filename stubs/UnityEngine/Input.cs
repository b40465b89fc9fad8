// Stand-in for UnityEngine's Input, KeyCode and IMGUI (GUI, GUIContent, GUIStyle) (no engine here): the console sets keys and presses buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Mouse0 = 323,
        Mouse1 = 324,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                s_Keys.Add(key);
            }
            else
            {
                s_Keys.Remove(key);
            }
        }

        internal static void Reset()
        {
            s_Keys.Clear();
        }
    }

    // IMGUI: nothing is drawn; Button returns true once after the console's Press(label).
    public static class GUI
    {
        private static readonly List<string> s_Presses = new List<string>();

        internal static void Press(string label)
        {
            s_Presses.Add(label);
        }

        public static bool Button(Rect position, string text)
        {
            return s_Presses.Remove(text);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            return scrollPosition;
        }

        public static void EndScrollView()
        {
        }

        // After the OnGUI phase: a press no button took is dropped.
        internal static void EndFrame()
        {
            foreach (string label in s_Presses)
            {
                Console.WriteLine("[gui] no button \"" + label + "\" was drawn");
            }
            s_Presses.Clear();
        }

        internal static void Reset()
        {
            s_Presses.Clear();
        }
    }

    public class GUIContent
    {
        public string text { get; set; }
    }

    public class GUIStyle
    {
        public float fixedWidth { get; set; }

        public bool wordWrap { get; set; }

        public int fontSize { get; set; }

        // One line of the font's height; no text layout here.
        public float CalcHeight(GUIContent content, float width)
        {
            return fontSize * 1.25f;
        }
    }
}
