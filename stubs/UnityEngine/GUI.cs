// Stand-in for the Unity engine: immediate-mode GUI. OnGUI runs as a Layout pass, a MouseDown/MouseUp pass
// when the host clicked, and a Repaint pass; the Repaint pass records every control drawn (Engine.LastGui).
// A control whose text the host clicked returns true (button) or flips (toggle) in the MouseUp pass;
// typed text goes into the focused (or else the first) text field, a backspace deleting a character.
// GUILayout places controls top-down, horizontal groups side by side, with plain estimated sizes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, DragUpdated = 9, DragPerform = 10, Ignore = 11, Used = 12
    }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextClipping { Overflow, Clip }
    public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

    public sealed class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Layout;
        public Vector2 mousePosition;
        public int button, clickCount;
    }

    public class Font : Object { public int fontSize; }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
        internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
        internal GUIStyleState Copy() { return new GUIStyleState { textColor = textColor, background = background }; }
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
        public RectOffset border = new RectOffset(), padding = new RectOffset(), margin = new RectOffset(), overflow = new RectOffset();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap, richText = true, stretchWidth = true, stretchHeight;
        public TextClipping clipping;
        public ImagePosition imagePosition;
        public Vector2 contentOffset;
        public float fixedWidth, fixedHeight;

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            foreach (var f in typeof(GUIStyle).GetFields(BindingFlags.Instance | BindingFlags.Public)) f.SetValue(this, f.GetValue(other));
            normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy(); focused = other.focused.Copy();
            onNormal = other.onNormal.Copy(); onHover = other.onHover.Copy(); onActive = other.onActive.Copy(); onFocused = other.onFocused.Copy();
            border = other.border.Copy(); padding = other.padding.Copy(); margin = other.margin.Copy(); overflow = other.overflow.Copy();
        }
        public static GUIStyle none { get { return new GUIStyle(); } }

        internal float FontPx { get { return fontSize > 0 ? fontSize : font != null && font.fontSize > 0 ? font.fontSize : 13; } }
        public float lineHeight { get { return (float)Math.Ceiling(FontPx * 1.3f); } }
        public Vector2 CalcSize(GUIContent c)
        {
            // Width is estimated rather than measured as Unity does from the font's glyphs: each
            // character counts 0.55 of the font size, with 13 pixels when neither fontSize nor the
            // font sets one. Height is one line of ceil(font size × 1.3). Padding is added to
            // both; for "Hi" with the skin's padding of 4 per side, width is ceil(2 × 13 × 0.55) +
            // 8 = 23 and height is 17 + 4 = 21.
            float w = fixedWidth > 0 ? fixedWidth : (c != null && !string.IsNullOrEmpty(c.text) ? c.text.Length * FontPx * 0.55f : 0f);
            float h = fixedHeight > 0 ? fixedHeight : lineHeight;
            if (c != null && c.image != null) { w += c.image.width; h = Math.Max(h, c.image.height); }
            return new Vector2((float)Math.Ceiling(w) + padding.horizontal, h + padding.vertical);
        }
        public override string ToString() { return name; }
    }

    public class GUISkin : Object
    {
        public GUIStyle button = S("button"), toggle = S("toggle"), label = S("label"), textField = S("textfield");
        static GUIStyle S(string n) { return new GUIStyle { name = n, padding = new RectOffset(4, 4, 2, 2) }; }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        internal string Shown { get { return !string.IsNullOrEmpty(text) ? text : image != null ? image.name : ""; } }
    }

    // One control drawn in the last Repaint pass (host side, not Unity's API).
    public sealed class GuiEntry
    {
        public string kind, text;
        public Rect rect;
        public Color color;
        public override string ToString() { return "[" + kind + "] " + text; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true, changed;
        /// <summary>
        /// depth has no effect on the order of OnGUI calls in RunPasses, which follows the
        /// behaviour list, whereas Unity orders by depth.
        /// </summary>
        public static int depth;
        static GUISkin mSkin;
        public static GUISkin skin { get { return mSkin ?? (mSkin = new GUISkin { name = "GameSkin" }); } set { mSkin = value; } }

        // ---- engine side ----
        internal static readonly List<string> pendingClicks = new List<string>();
        internal static bool pendingClickAt;
        internal static string pendingTyped = "";
        internal static List<GuiEntry> last = new List<GuiEntry>();
        static List<string> clicks = new List<string>();
        static bool clickAt, typedUsed;
        static string typed = "", nextName, focusedName;
        static HashSet<string> fieldNames = new HashSet<string>(), fieldNamesNow = new HashSet<string>();
        static List<GuiEntry> record = new List<GuiEntry>();
        static List<Rect> windows = new List<Rect>(), windowsNow = new List<Rect>();
        internal static Vector2 offset;
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        internal static void ResetAll()
        {
            pendingClicks.Clear(); pendingClickAt = false; pendingTyped = ""; last = new List<GuiEntry>(); windows.Clear();
            clicks.Clear(); clickAt = false; typed = ""; nextName = focusedName = null; fieldNames.Clear(); fieldNamesNow.Clear();
            color = backgroundColor = contentColor = Color.white; enabled = true; depth = 0; mSkin = null;
            Event.current = new Event();
        }

        internal static void RunPasses(IEnumerable<MonoBehaviour> behaviours)
        {
            clicks = new List<string>(pendingClicks); pendingClicks.Clear();
            clickAt = pendingClickAt; pendingClickAt = false;
            typed = pendingTyped; pendingTyped = ""; typedUsed = false;
            var targets = new List<MonoBehaviour>();
            foreach (var b in behaviours) if (Engine.FindMethod(b.GetType(), "OnGUI", null, true) != null) targets.Add(b);
            var passes = new List<EventType> { EventType.Layout };
            if (clickAt) passes.Add(EventType.MouseDown);
            if (clickAt || clicks.Count > 0) passes.Add(EventType.MouseUp);
            passes.Add(EventType.Repaint);
            fieldNamesNow = new HashSet<string>();
            foreach (var pass in passes)
            {
                record = new List<GuiEntry>();
                windowsNow = new List<Rect>();
                foreach (var b in targets)
                {
                    if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    Event.current = new Event
                    {
                        type = pass, button = 0, clickCount = 1,
                        mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)
                    };
                    color = backgroundColor = contentColor = Color.white; enabled = true; changed = false;
                    offset = Vector2.zero; groups.Clear(); nextName = null;
                    GUILayout.BeginFrame();
                    Engine.EnsureStarted(b);
                    if (!b.destroyed && b.enabled) Engine.CallLifecycle(b, "OnGUI");
                }
                if (pass == EventType.Repaint) { last = record; windows = windowsNow; }
            }
            fieldNames = fieldNamesNow;
            clicks.Clear(); clickAt = false; typed = "";
        }

        static bool Repainting { get { return Event.current.type == EventType.Repaint; } }
        internal static bool OverWindow(Vector2 p)
        {
            foreach (var r in windows) if (r.Contains(p)) return true;
            return false;
        }
        internal static void Record(string kind, string text, Rect r)
        {
            if (!Repainting) return;
            record.Add(new GuiEntry { kind = kind, text = text ?? "", rect = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), color = color });
        }

        // True in the MouseUp pass for a control the host clicked by text or by position.
        internal static bool Clicked(string text, Rect r)
        {
            if (Event.current.type != EventType.MouseUp || !enabled) return false;
            if (text != null && clicks.Contains(text)) return true;
            return clickAt && new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height).Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        }

        internal static string Field(string kind, string value, int maxLength, Rect r, char mask)
        {
            string name = nextName; nextName = null;
            if (name != null) fieldNamesNow.Add(name);
            value = value ?? "";
            if (typed.Length > 0 && !typedUsed && enabled)
            {
                bool byName = focusedName != null && fieldNames.Contains(focusedName);
                if (byName ? name == focusedName : true)
                {
                    foreach (char ch in typed) value = ch != '\b' ? value + ch : value.Length > 0 ? value.Substring(0, value.Length - 1) : value;
                    typedUsed = true; changed = true;
                    if (maxLength > 0 && value.Length > maxLength) value = value.Substring(0, maxLength);
                }
            }
            Record(kind, mask == '\0' ? value : new string(mask, value.Length), r);
            return value;
        }

        static GUIContent C(string t) { return new GUIContent(t); }
        public static void Label(Rect r, string text, GUIStyle style) { Label(r, C(text), style); }
        /// <summary>
        /// The style is ignored and nothing is drawn; the label is only recorded in the Repaint
        /// pass, where Unity renders it with the style.
        /// </summary>
        public static void Label(Rect r, GUIContent content, GUIStyle style) { Record(string.IsNullOrEmpty(content.text) && content.image != null ? "texture" : "label", content.Shown, r); }
        /// <summary>
        /// Unity's button turns true when the mouse is released over its rect; here it also turns
        /// true when the host clicks a control by its shown text. The style is ignored.
        /// </summary>
        public static bool Button(Rect r, GUIContent content, GUIStyle style)
        {
            Record("button", content.Shown, r);
            return Clicked(content.Shown, r);
        }
        public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style)
        {
            if (Clicked(content.Shown, r)) { value = !value; changed = true; }
            Record("toggle", (value ? "[x] " : "[ ] ") + content.Shown, r);
            return value;
        }
        /// <summary>
        /// Typed text reaches this field if it carries the focused name, or, when no field drawn in
        /// the previous frame had that name, if it is the first field drawn this frame; Unity sends
        /// keys only to the field with keyboard focus. The style is ignored.
        /// </summary>
        public static string TextField(Rect r, string text, int maxLength) { return Field("textfield", text, maxLength, r, '\0'); }
        public static string TextField(Rect r, string text, int maxLength, GUIStyle style) { return Field("textfield", text, maxLength, r, '\0'); }

        public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill, true, 0f); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { DrawTexture(r, image, mode, true, 0f); }
        /// <summary>
        /// The scale mode, blending and aspect arguments are ignored; only the texture's name and
        /// rect are recorded.
        /// </summary>
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect)
        {
            if (image != null) Record("texture", image.name, r);
        }

        public static void SetNextControlName(string name) { nextName = name; }
        /// <summary>
        /// Focus takes effect only once a field with this name was drawn in the previous OnGUI
        /// frame, and clicking a field does not move focus here, unlike Unity.
        /// </summary>
        public static void FocusControl(string name) { focusedName = name; }
        public static Rect Window(int id, Rect r, WindowFunction func, string text, GUIStyle style) { return Window(id, r, func, C(text), style); }
        /// <summary>
        /// The window function runs at once, inside the caller's OnGUI, rather than after the
        /// caller's other controls as in Unity, and the rect passed in is returned unchanged.
        /// </summary>
        public static Rect Window(int id, Rect r, WindowFunction func, GUIContent content, GUIStyle style)
        {
            if (!string.IsNullOrEmpty(content.Shown)) Record("window", content.Shown, r);
            if (Repainting) windowsNow.Add(new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height));
            var savedOffset = offset;
            offset += new Vector2(r.x, r.y);
            GUILayout.PushWindow(new Rect(0, 0, r.width, r.height), style, !string.IsNullOrEmpty(content.text));
            // The window's function sees the mouse in the window's own coordinates, as its layout rects are
            // (and so do a group's and an area's controls).
            Event.current.mousePosition -= new Vector2(r.x, r.y);
            try { func(id); }
            finally { GUILayout.PopWindow(); offset = savedOffset; Event.current.mousePosition += new Vector2(r.x, r.y); }
            return r;
        }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinWidth, MaxWidth, MinHeight, MaxHeight, ExpandWidth, ExpandHeight }
        internal Kind kind;
        internal float value;
    }

    public static class GUILayout
    {
        sealed class Group
        {
            public Rect rect;
            public bool horizontal;
            public float cursor, extent;
            public GUILayoutOption[] options;
        }
        static Stack<Group> stack = new Stack<Group>();
        static readonly Stack<Stack<Group>> saved = new Stack<Stack<Group>>();
        internal static Rect lastRect;
        const float Spacing = 4f;

        internal static void BeginFrame()
        {
            stack = new Stack<Group>();
            stack.Push(new Group { rect = new Rect(0, 0, Screen.width, Screen.height) });
            saved.Clear();
        }
        internal static void PushWindow(Rect r, GUIStyle style, bool titled)
        {
            saved.Push(stack);
            var pad = style != null ? style.padding : new RectOffset();
            float top = Math.Max(pad.top, titled ? 20 : 0);
            stack = new Stack<Group>();
            stack.Push(new Group { rect = new Rect(pad.left, top, r.width - pad.horizontal, r.height - top - pad.bottom) });
        }
        internal static void PopWindow() { stack = saved.Count > 0 ? saved.Pop() : stack; }

        static float? Opt(GUILayoutOption[] o, GUILayoutOption.Kind k)
        {
            if (o != null) foreach (var x in o) if (x != null && x.kind == k) return x.value;
            return null;
        }
        static Group Top { get { if (stack.Count == 0) BeginFrame(); return stack.Peek(); } }

        // Places a control of the given natural size in the current group and returns its rect.
        internal static Rect Place(float w, float h, GUIStyle style, GUILayoutOption[] o)
        {
            var g = Top;
            if (style != null && style.fixedWidth > 0) w = style.fixedWidth;
            if (style != null && style.fixedHeight > 0) h = style.fixedHeight;
            bool stretch = style == null || style.stretchWidth;
            if (!g.horizontal && stretch && style != null && style.fixedWidth <= 0) w = g.rect.width;
            if (Opt(o, GUILayoutOption.Kind.ExpandWidth) is float ew && ew > 0) w = g.horizontal ? Math.Max(w, g.rect.width - g.cursor) : g.rect.width;
            if (Opt(o, GUILayoutOption.Kind.Width) is float fw) w = fw;
            if (Opt(o, GUILayoutOption.Kind.MinWidth) is float mnw) w = Math.Max(w, mnw);
            if (Opt(o, GUILayoutOption.Kind.MaxWidth) is float mxw) w = Math.Min(w, mxw);
            if (Opt(o, GUILayoutOption.Kind.Height) is float fh) h = fh;
            if (Opt(o, GUILayoutOption.Kind.MinHeight) is float mnh) h = Math.Max(h, mnh);
            if (Opt(o, GUILayoutOption.Kind.MaxHeight) is float mxh) h = Math.Min(h, mxh);
            Rect r;
            if (g.horizontal) { r = new Rect(g.rect.x + g.cursor, g.rect.y, w, h); g.cursor += w + Spacing; g.extent = Math.Max(g.extent, h); }
            else { r = new Rect(g.rect.x, g.rect.y + g.cursor, w, h); g.cursor += h + Spacing; g.extent = Math.Max(g.extent, w); }
            lastRect = r;
            return r;
        }
        static Rect PlaceContent(GUIContent c, GUIStyle style, GUILayoutOption[] o)
        {
            var s = (style ?? GUI.skin.label).CalcSize(c);
            return Place(s.x, s.y, style, o);
        }

        static void Begin(bool horizontal, GUILayoutOption[] o)
        {
            var p = Top;
            float x = p.horizontal ? p.rect.x + p.cursor : p.rect.x, y = p.horizontal ? p.rect.y : p.rect.y + p.cursor;
            float w = Opt(o, GUILayoutOption.Kind.Width) ?? (p.horizontal ? Math.Max(0, p.rect.width - p.cursor) : p.rect.width);
            float h = Opt(o, GUILayoutOption.Kind.Height) ?? (p.horizontal ? p.rect.height : Math.Max(0, p.rect.height - p.cursor));
            stack.Push(new Group { rect = new Rect(x, y, w, h), horizontal = horizontal, options = o });
        }
        static void End()
        {
            if (stack.Count <= 1) return;
            var g = stack.Pop();
            float usedW = g.horizontal ? Math.Max(0, g.cursor - Spacing) : g.extent;
            float usedH = g.horizontal ? g.extent : Math.Max(0, g.cursor - Spacing);
            usedW = Opt(g.options, GUILayoutOption.Kind.Width) ?? usedW;
            usedH = Opt(g.options, GUILayoutOption.Kind.Height) ?? usedH;
            var p = Top;
            if (p.horizontal) { p.cursor += usedW + Spacing; p.extent = Math.Max(p.extent, usedH); }
            else { p.cursor += usedH + Spacing; p.extent = Math.Max(p.extent, usedW); }
            lastRect = new Rect(g.rect.x, g.rect.y, usedW, usedH);
        }

        public static GUILayoutOption Width(float w) { return new GUILayoutOption { kind = GUILayoutOption.Kind.Width, value = w }; }
        public static GUILayoutOption Height(float h) { return new GUILayoutOption { kind = GUILayoutOption.Kind.Height, value = h }; }

        static GUIContent C(string t) { return new GUIContent(t); }
        static GUIContent C(Texture t) { return new GUIContent(t); }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] o) { Label(C(text), style, o); }
        public static void Label(Texture image, params GUILayoutOption[] o) { Label(C(image), GUI.skin.label, o); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] o) { Label(C(image), style, o); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] o) { GUI.Label(PlaceContent(content, style, o), content, style); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] o) { return Button(C(text), style, o); }
        public static bool Button(Texture image, params GUILayoutOption[] o) { return Button(C(image), GUI.skin.button, o); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] o) { return GUI.Button(PlaceContent(content, style, o), content, style); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] o) { return Toggle(value, C(text), GUI.skin.toggle, o); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] o)
        {
            var s = (style ?? GUI.skin.toggle).CalcSize(content);
            return GUI.Toggle(Place(s.x + 16, s.y, style, o), value, content, style);
        }

        static string FieldL(string kind, string text, int max, GUIStyle style, GUILayoutOption[] o, char mask)
        {
            var s = (style ?? GUI.skin.textField).CalcSize(C(string.IsNullOrEmpty(text) ? " " : text));
            return GUI.Field(kind, text, max, Place(s.x, s.y, style ?? GUI.skin.textField, o), mask);
        }
        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] o) { return FieldL("textfield", text, maxLength, style, o, '\0'); }
        public static string PasswordField(string password, char maskChar, int maxLength, GUIStyle style, params GUILayoutOption[] o) { return FieldL("password", password, maxLength, style, o, maskChar); }

        public static void Space(float pixels) { Top.cursor += pixels; }
        /// <summary>
        /// Empty body: in Unity flexible space takes up the group's leftover room and pushes later
        /// controls aside, but here it adds no space at all.
        /// </summary>
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] o) { Begin(true, o); }
        public static void EndHorizontal() { End(); }
        public static void BeginVertical(params GUILayoutOption[] o) { Begin(false, o); }
        public static void EndVertical() { End(); }
        /// <summary>
        /// No scrolling or clipping: the position passed in is returned unchanged and the view is
        /// laid out as a plain vertical group, whereas Unity clips the content and returns a
        /// position moved by the scrollbars or the wheel.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] o) { Begin(false, o); return scrollPosition; }
        public static void EndScrollView() { End(); }

        static readonly Stack<Vector2> areaOffsets = new Stack<Vector2>();
        public static void BeginArea(Rect r) { BeginArea(r, GUIStyle.none); }
        /// <summary>
        /// The style, and so its padding, is ignored.
        /// </summary>
        public static void BeginArea(Rect r, GUIStyle style)
        {
            areaOffsets.Push(GUI.offset);
            GUI.offset += new Vector2(r.x, r.y);
            Event.current.mousePosition -= new Vector2(r.x, r.y);
            saved.Push(stack);
            stack = new Stack<Group>();
            stack.Push(new Group { rect = new Rect(0, 0, r.width, r.height) });
        }
        public static void EndArea()
        {
            if (areaOffsets.Count > 0) { Event.current.mousePosition += GUI.offset - areaOffsets.Peek(); GUI.offset = areaOffsets.Pop(); }
            PopWindow();
        }

        /// <summary>
        /// The layout options are ignored, so the window keeps the rect passed in instead of being
        /// sized to its content as Unity's GUILayout.Window does.
        /// </summary>
        public static Rect Window(int id, Rect r, GUI.WindowFunction func, string text, GUIStyle style, params GUILayoutOption[] o) { return GUI.Window(id, r, func, text, style); }
    }

    public static class GUILayoutUtility
    {
        public static Rect GetRect(float width, float height) { return GUILayout.Place(width, height, null, null); }
        public static Rect GetLastRect() { return GUILayout.lastRect; }
    }
}
