// Stand-in for the Unity engine (not Unity): immediate-mode GUI that draws nothing; it keeps a list
// of what was drawn (Engine.Drawn) and a button answers the frame's click point.
using System.Text;
using System.IO;
using System;

namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin;

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Engine.Drawn.Add(("button", position, text, style.normal.background?.name));
            return Engine.Click is Vector2 click && position.Contains(click);
        }

        public static void Label(Rect position, string text, GUIStyle style) => Engine.Drawn.Add(("label", position, text, style.normal.background?.name));
    }

    public class GUISkin { }

    /// <summary>OnGUI runs once a frame here, as the repaint.</summary>
    public class Event
    {
        public static Event current = new Event();
        public EventType type => EventType.Repaint;
    }

    public enum EventType { Repaint }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
        public TextAnchor alignment;
        public FontStyle fontStyle;
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public enum TextAnchor { UpperLeft, UpperCenter }
    public enum FontStyle { Normal, Bold }

    /// <summary>
    /// Reads http://HOST/PATH?QUERY from the file $WWW_ROOT/HOST/PATH, at once; a missing file sets
    /// error and leaves text empty.
    /// </summary>
    public class WWW
    {
        public string text = string.Empty;
        public string error;
        public Texture2D texture;

        public WWW(string url)
        {
            string file = Path.Combine(Environment.GetEnvironmentVariable("WWW_ROOT") ?? string.Empty, url.Substring(url.IndexOf("//") + 2).Split('?')[0]);
            if (!File.Exists(file))
            {
                error = "404 Not Found " + url;
                return;
            }
            byte[] data = File.ReadAllBytes(file);
            text = Encoding.UTF8.GetString(data);
            // A PNG's width and height stand big-endian at bytes 16 and 20.
            if (data.Length >= 24) texture = new Texture2D(data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19], data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]);
        }
    }
}
