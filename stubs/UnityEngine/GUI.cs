// Part of the stand-in for the Unity engine: the immediate-mode GUI (OnGUI). Nothing is drawn; each call is
// recorded in Engine.Gui, and a button reports a press queued with Engine.PressGui.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public string name { get; set; } = "";
        public GUIStyleState normal { get; set; } = new GUIStyleState { textColor = Color.black };
        public int fontSize { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public bool wordWrap { get; set; }

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            normal = new GUIStyleState { textColor = other.normal.textColor };
            fontSize = other.fontSize;
            fixedWidth = other.fixedWidth;
            fixedHeight = other.fixedHeight;
            wordWrap = other.wordWrap;
        }

        internal static GUIStyle Named(string name, Color textColor, bool wordWrap)
        {
            return new GUIStyle { name = name, normal = new GUIStyleState { textColor = textColor }, wordWrap = wordWrap };
        }
    }

    public class GUISkin : Object
    {
        // The built-in skin's text is light grey on dark controls.
        static readonly Color SkinText = new Color(0.9f, 0.9f, 0.9f, 1f);
        public GUIStyle button { get; set; } = GUIStyle.Named("button", SkinText, false);
        public GUIStyle label { get; set; } = GUIStyle.Named("label", SkinText, true);
        public GUIStyle textArea { get; set; } = GUIStyle.Named("textarea", SkinText, true);
    }

    public static class GUI
    {
        static GUISkin s_Skin;
        public static GUISkin skin
        {
            get { return s_Skin ?? (s_Skin = new GUISkin()); }
            set { s_Skin = value; }
        }

        // True (once) when Engine.PressGui queued this text and this is its nth button.
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Record("Button", text, style);
            if (text == null || Engine.PressedGuiText != text.Trim() || ++Engine.PressedGuiSeen < Engine.PressedGuiIndex) return false;
            Engine.PressedGuiText = null;
            return true;
        }

        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, style); }

        public static string TextArea(Rect position, string text, GUIStyle style)
        {
            Record("TextArea", text, style);
            return text;
        }

        static void Record(string kind, string text, GUIStyle style)
        {
            Engine.Gui.Add(new GuiItem { Kind = kind, Text = text, Color = (style ?? skin.label).normal.textColor });
        }
    }
}
