// Stands in for the engine's immediate-mode GUI, fonts and text components: controls draw nothing; a host's click (EngineHost.Click) on a control's text presses the first button, toggle or grid cell showing it in the next frame's OnGUI; else buttons answer false and value controls hand their value back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public GUIStyle() { }
        /// <summary>
        /// Only name, font, size, alignment, fixed sizes and the normal state's color and
        /// background are copied, unlike Unity, which copies every setting of the style.
        /// </summary>
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name; font = other.font; fontSize = other.fontSize; alignment = other.alignment;
            fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
            normal.textColor = other.normal.textColor; normal.background = other.normal.background;
        }
        public static GUIStyle none { get { return new GUIStyle(); } }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        /// <summary>
        /// A name the skin lacks gives a new blank style here; Unity logs an error and gives its
        /// error style.
        /// </summary>
        public static implicit operator GUIStyle(string name) { GUIStyle s = GUI.skin.FindStyle(name); return s ?? new GUIStyle(); }
    }

    public sealed class GUISkin : Object
    {
        static GUIStyle Make(string name, int fixedHeight = 0) { GUIStyle s = new GUIStyle(); s.name = name; s.fixedHeight = fixedHeight; return s; }
        public Font font { get; set; }
        public GUIStyle box { get; set; } = Make("box");
        public GUIStyle label { get; set; } = Make("label");
        public GUIStyle textArea { get; set; } = Make("textarea");
        public GUIStyle button { get; set; } = Make("button");
        public GUIStyle toggle { get; set; } = Make("toggle");
        public GUIStyle window { get; set; } = Make("window");
        public GUIStyle horizontalScrollbarThumb { get; set; } = Make("horizontalscrollbarthumb");
        public GUIStyle horizontalScrollbar { get; set; } = Make("horizontalscrollbar");
        public GUIStyle scrollView { get; set; } = Make("scrollview");
        public GUIStyle FindStyle(string styleName)
        {
            // Only these seven styles are searched, so "horizontalscrollbar" gives null here
            // although the skin holds it; Unity's FindStyle also finds the scrollbar and custom
            // styles.
            foreach (GUIStyle s in new GUIStyle[] { box, label, textArea, button, toggle, window, scrollView })
                if (string.Equals(s.name, styleName, System.StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }
    }

    public sealed class GUILayoutOption
    {
        internal readonly string kind;
        internal readonly object value;
        internal GUILayoutOption(string kind, object value) { this.kind = kind; this.value = value; }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);
        static GUISkin s_skin;

        public static GUISkin skin { get { if (s_skin == null) s_skin = new GUISkin(); return s_skin; } set { s_skin = value; } }
        public static Color color { get; set; } = Color.white;
        public static Color backgroundColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        /// <summary>
        /// Only stored: no control here sets it, while Unity sets it when a control's value
        /// changes, so a toggle flipped by a host click does not set it.
        /// </summary>
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        internal static string s_click; internal static int s_clickFrame = -1; // the control text a host's click presses during one frame
        internal static bool Clicked(string text) { if (text == null || text != s_click || Time.frameCount != s_clickFrame) return false; s_click = null; return true; }
        internal static int Select(int selected, string[] texts) { int i = s_click == null ? -1 : System.Array.IndexOf(texts, s_click); return i >= 0 && Clicked(texts[i]) ? i : selected; }

        public static void Label(Rect position, string text, GUIStyle style = null) { }
        public static void Label(Rect position, Texture image, GUIStyle style = null) { }
        public static void Box(Rect position, string text, GUIStyle style = null) { }
        public static void Box(Rect position, Texture image, GUIStyle style = null) { }
        public static bool Button(Rect position, string text, GUIStyle style = null) { return Clicked(text); }
        /// <summary>
        /// An image button has no text for a host click to match, so it always answers false,
        /// unlike Unity, which returns true when it is clicked.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style = null) { return false; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style = null) { return Clicked(text) ? !value : value; }
        public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style = null) { return value; }
        public static string TextField(Rect position, string text, GUIStyle style = null) { return text; }
        public static string TextField(Rect position, string text, int maxLength, GUIStyle style = null) { return text; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return value; }
        public static float VerticalScrollbar(Rect position, float value, float size, float topValue, float bottomValue, GUIStyle style = null) { return value; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style = null) { return Select(selected, texts); }
        public static int SelectionGrid(Rect position, int selected, Texture[] images, int xCount, GUIStyle style = null) { return selected; }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style = null) { func(id); return clientRect; }
        public static void BeginGroup(Rect position) { }
        public static void BeginGroup(Rect position, string text, GUIStyle style = null) { }
        public static void BeginGroup(Rect position, GUIStyle style) { }
        public static void EndGroup() { }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }

        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Label(Texture image, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(Texture image, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Clicked(text) ? !value : value; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Select(selected, texts); }
        public static int SelectionGrid(int selected, string[] texts, int xCount, GUIStyle style, params GUILayoutOption[] options) { return GUI.Select(selected, texts); }
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
        public static void BeginArea(Rect screenRect, Texture image) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func(id); return screenRect; }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] options) { func(id); return screenRect; }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        /// <summary>
        /// Fixed at 16, and dynamic fixed true, unlike Unity, which reports the imported font's own
        /// size and kind.
        /// </summary>
        public int fontSize { get { return 16; } }
    }

    public sealed class GUIText : Behaviour
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public Material material { get; set; }
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
        public Vector2 pixelOffset { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public Color color { get; set; } = Color.white;
    }

}
