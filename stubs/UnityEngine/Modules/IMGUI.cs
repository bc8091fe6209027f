// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUIStyle, GUIContent) and text anchors: headless, so nothing is drawn.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public class GUIContent
    {
        public string text { get; set; }

        public GUIContent()
        {
            text = "";
        }

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        // No font metrics here: every character is taken as half the font size wide, one line
        // as the font size high (13, Unity's default, when fontSize is 0).
        public Vector2 CalcSize(GUIContent content)
        {
            float size = fontSize > 0 ? fontSize : 13f;
            int chars = content != null && content.text != null ? content.text.Length : 0;
            return new Vector2(chars * size * 0.5f, size);
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUI
    {
        /// <summary>Stand-in only: the label texts of this frame's OnGUI pass (nothing is drawn).</summary>
        public static readonly System.Collections.Generic.List<string> Labels = new System.Collections.Generic.List<string>();

        public static void Label(Rect position, string text)
        {
            Labels.Add(text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels.Add(text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
            GUI.Labels.Add(text);
        }
    }
}
