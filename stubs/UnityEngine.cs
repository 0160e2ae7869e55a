// Stand-in for the Unity engine: only the members that src/ and the example use. The renderer is
// not rebuilt: GUI.Label prints one line per label.
using System;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Font : Object
    {
    }

    public class MonoBehaviour : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public struct Color
    {
        public static readonly Color white = new Color(1f, 1f, 1f, 1f);
        public static readonly Color black = new Color(0f, 0f, 0f, 1f);

        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// Unity prints each channel with three decimals, as RGBA(1.000, 1.000, 1.000, 1.000); this
        /// stub prints bare values, which the tests match.
        /// </summary>
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public override string ToString() => $"(x:{x}, y:{y}, width:{width}, height:{height})";
    }

    public enum TextAnchor
    {
        UpperCenter
    }

    public enum FontStyle
    {
        Bold
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public Font font;
        public TextAnchor alignment;
        public int fontSize;
        public FontStyle fontStyle;
        public bool richText;
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            font = other.font;
            alignment = other.alignment;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            richText = other.richText;
            normal.textColor = other.normal.textColor;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            string font = style.font != null ? style.font.name : "default font";
            Console.WriteLine($"[GUI] {position} \"{text}\" {style.normal.textColor} {font} size {style.fontSize}");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A plain settable field here, unlike Unity, where Screen.width is read-only and gives the
        /// real window width.
        /// </summary>
        public static int width = 1920;
    }
}
