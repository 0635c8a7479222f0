// Stands in for the Unity engine's immediate-mode GUI. Nothing is rendered: GUI keeps the last label drawn.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft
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
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Rect lastRect;
        public static string lastText;
        public static GUIStyle lastStyle;

        /// <summary>
        /// Only records its arguments here; Unity draws the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            lastRect = position;
            lastText = text;
            lastStyle = style;
        }
    }
}
