// Stand-in for the game engine's input and immediate-mode GUI (UnityEngine 3.x): the host's
// pointer as touches and mouse, GUI events in depth order with no click-through, the controls the
// scripts call, and a record of what each Repaint draws so the host can print the screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each frame, BeginFrame turns the host's two pointers into touches, mouse state and GUI
    /// events. RunFrame then replays those events, plus a closing Repaint, through each enabled and
    /// active script's OnGUI. Input runs front to back and drawing runs back to front, and every
    /// control drawn in the Repaint is recorded in lastFrame. BeginFrame must run before RunFrame,
    /// which reads Input.events, and pressAt and hotSlider persist across events until the pointer
    /// is up.
    /// </summary>
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape = 27, Menu = 319 }
    /// <summary>
    /// This stub has no Layout event, so OnGUI is never called for layout as Unity does before
    /// other events. The numbers also differ from Unity's, where MouseDrag is 3 and Repaint is 7.
    /// </summary>
    public enum EventType { MouseDown, MouseUp, MouseDrag, Repaint, Used = 12 }
    public enum ScaleMode { StretchToFill }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        /// <summary>
        /// Always set to 1 here, whereas Unity counts quick successive taps.
        /// </summary>
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        // what the host sets: up to two pointers in GUI coordinates (origin top-left)
        static readonly Vector2?[] pointer = new Vector2?[2];
        static readonly Vector2?[] before = new Vector2?[2];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouseDown, mouseUp;
        static Vector2 mouseDelta;
        internal static List<Event> events = new List<Event>();

        /// <summary>
        /// Stays at this value unless the host assigns it, whereas Unity reads the device's
        /// accelerometer.
        /// </summary>
        public static Vector3 acceleration = new Vector3(0, 0, -1);
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's pointer (finger 0 is also the mouse): a GUI point, or null when up.</summary>
        public static void SetPointer(int finger, Vector2? guiPoint) { pointer[finger] = guiPoint; }
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        static Vector2 ToScreen(Vector2 p) { return new Vector2(p.x, Screen.height - p.y); }

        internal static void BeginFrame()
        {
            List<Touch> list = new List<Touch>();
            events.Clear();
            mouseDown = pointer[0].HasValue && !before[0].HasValue;
            mouseUp = !pointer[0].HasValue && before[0].HasValue;
            mouseDelta = Vector2.zero;
            for (int f = 0; f < 2; f++)
            {
                Vector2? now = pointer[f], was = before[f];
                if (!now.HasValue && !was.HasValue) continue;
                Vector2 pos = ToScreen(now ?? was.Value);
                Vector2 delta = now.HasValue && was.HasValue ? pos - ToScreen(was.Value) : Vector2.zero;
                TouchPhase phase = !was.HasValue ? TouchPhase.Began : !now.HasValue ? TouchPhase.Ended
                    : delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                list.Add(new Touch { fingerId = f, position = pos, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase });
                if (f != 0) continue;
                mousePosition = pos;
                mouseDelta = delta;
                Vector2 gui = now ?? was.Value;
                if (phase == TouchPhase.Began) events.Add(new Event { type = EventType.MouseDown, mousePosition = gui });
                else if (phase == TouchPhase.Moved) events.Add(new Event { type = EventType.MouseDrag, mousePosition = gui, delta = now.Value - was.Value });
                else if (phase == TouchPhase.Ended) events.Add(new Event { type = EventType.MouseUp, mousePosition = gui });
            }
            touches = list.ToArray();
            pointer.CopyTo(before, 0);
        }
        internal static void EndFrame() { }
        internal static void Reset()
        {
            for (int i = 0; i < 2; i++) pointer[i] = before[i] = null;
            keys.Clear(); touches = new Touch[0]; events.Clear(); acceleration = new Vector3(0, 0, -1);
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// Only button 0 exists here, so other buttons always read as up, unlike Unity's right and
        /// middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && before[0].HasValue; }
        /// <summary>
        /// Only the name "Fire1" answers, tied to the pointer, and any other name gives false,
        /// whereas Unity maps names through its input settings.
        /// </summary>
        public static bool GetButton(string name) { return name == "Fire1" && GetMouseButton(0); }
        public static bool GetButtonDown(string name) { return name == "Fire1" && mouseDown; }
        public static bool GetButtonUp(string name) { return name == "Fire1" && mouseUp; }
        public static float GetAxis(string name)
        {
            // the engine's mouse axes are the pointer's movement in pixels times 0.1
            if (name == "Mouse X") return mouseDelta.x * 0.1f;
            if (name == "Mouse Y") return mouseDelta.y * 0.1f;
            return 0f;
        }
    }

    public class Event
    {
        public EventType type;
        public Vector2 mousePosition;
        public Vector2 delta;
        public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
        public void Use() { type = EventType.Used; }
    }

    [Serializable]
    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent("");
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    [Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public string name = "";
        public Font font;
        public int fontSize;
        public bool wordWrap;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState(), active = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        // an estimate from the font size: characters about half as wide as the line is high
        int Size { get { return fontSize > 0 ? fontSize : font != null && font.size > 0 ? font.size : 16; } }
        public float lineHeight { get { return Mathf.Round(Size * 1.2f); } }
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            float w = lines.Max(l => l.Length) * Size * 0.5f + padding.horizontal;
            return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : lines.Length * lineHeight + padding.vertical);
        }
        public float CalcHeight(GUIContent content, float width)
        {
            float inner = Mathf.Max(1f, width - padding.horizontal);
            int lines = 0;
            foreach (string l in (content.text ?? "").Split('\n'))
                lines += wordWrap ? Mathf.Max(1, Mathf.CeilToInt(l.Length * Size * 0.5f / inner)) : 1;
            return lines * lineHeight + padding.vertical;
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), button = new GUIStyle();
    }

    /// <summary>What a Repaint drew: the host prints these.</summary>
    public class DrawRecord
    {
        public string kind, text;
        public Rect rect;
        public float alpha;
        public Color color;
        public bool enabled;
        public int depth;
    }

    public static class GUI
    {
        static GUISkin defaultSkin = new GUISkin();
        static GUISkin currentSkin;
        static MonoBehaviour current;
        static Vector2? pressAt;     // where the pointer went down (GUI coordinates)
        static string hotSlider;     // the slider being dragged
        static int controlIndex;

        public static Color color = Color.white;
        public static Color contentColor = Color.white;
        public static Color backgroundColor = Color.white;
        public static bool enabled = true;
        public static bool changed;
        public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }
        public static int depth { get { return current != null ? current.guiDepth : 0; } set { if (current != null) current.guiDepth = value; } }

        /// <summary>What the last Repaint drew, back to front.</summary>
        public static List<DrawRecord> lastFrame = new List<DrawRecord>();
        static List<DrawRecord> recording;

        internal static void Reset() { pressAt = null; hotSlider = null; lastFrame.Clear(); currentSkin = null; }

        internal static void RunFrame(List<MonoBehaviour> guis)
        {
            List<Event> events = Input.events.ToList();
            events.Add(new Event { type = EventType.Repaint });
            foreach (Event e in events)
            {
                if (e.type == EventType.MouseDown) pressAt = e.mousePosition;
                Event.current = e;
                bool repaint = e.type == EventType.Repaint;
                if (repaint) recording = new List<DrawRecord>();
                // input goes front (lowest depth) first, drawing back to front
                IEnumerable<MonoBehaviour> order = repaint ? guis.OrderByDescending(g => g.guiDepth) : guis.OrderBy(g => g.guiDepth);
                foreach (MonoBehaviour mb in order.ToList())
                {
                    if (!mb || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    current = mb;
                    color = contentColor = backgroundColor = Color.white;
                    enabled = true; changed = false; currentSkin = null; controlIndex = 0;
                    Engine.Call(mb, "OnGUI");
                }
                current = null;
                if (repaint) lastFrame = recording;
            }
            if (!Input.GetMouseButton(0)) { pressAt = null; hotSlider = null; }
            Event.current = new Event { type = EventType.Repaint };
        }

        static void Record(string kind, Rect r, string text)
        {
            if (Event.current.type != EventType.Repaint || recording == null) return;
            recording.Add(new DrawRecord { kind = kind, rect = r, text = text ?? "", alpha = color.a * contentColor.a, color = color, enabled = enabled, depth = depth });
        }
        static bool Inside(Rect r, Vector2 p) { return r.Contains(p); }
        static string TextOf(GUIContent c) { return c == null ? "" : c.text; }
        // a button is known by its text, else its image [name], else its style {name}
        static string ButtonText(GUIContent c, GUIStyle style)
        {
            if (TextOf(c) != "") return TextOf(c);
            if (c != null && c.image) return "[" + c.image.name + "]";
            return style != null && style.name != "" ? "{" + style.name + "}" : "";
        }

        public static void Label(Rect r, string text) { Record("label", r, text); }
        /// <summary>
        /// The style is ignored and only the rect and text are recorded, whereas Unity draws with
        /// the given style.
        /// </summary>
        public static void Label(Rect r, string text, GUIStyle style) { Record("label", r, text); }

        public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill, true); }
        public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend)
        {
            if (!image)
            {
                if (Event.current.type == EventType.Repaint) Debug.LogError("DrawTexture: texture is null");
                return;
            }
            Record("texture", r, image.name);
        }

        public static bool Button(Rect r, string text) { return Button(r, new GUIContent(text), skin.button); }
        public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, new GUIContent(text), style); }
        public static bool Button(Rect r, GUIContent c, GUIStyle style)
        {
            Event e = Event.current;
            Record("button", r, ButtonText(c, style));
            if (!enabled) return false;
            if (e.type == EventType.MouseDown && Inside(r, e.mousePosition)) { e.Use(); return false; }
            if (e.type == EventType.MouseUp && Inside(r, e.mousePosition) && pressAt.HasValue && Inside(r, pressAt.Value))
            {
                e.Use();
                return true;
            }
            return false;
        }

        public static bool RepeatButton(Rect r, GUIContent c, GUIStyle style)
        {
            Event e = Event.current;
            Record("button", r, ButtonText(c, style));
            if (!enabled || !Input.GetMouseButton(0) && e.type != EventType.MouseDown) return false;
            Vector2 p = e.type == EventType.Repaint || e.type == EventType.Used ? PointerGui() : e.mousePosition;
            if (!Inside(r, p) || !pressAt.HasValue || !Inside(r, pressAt.Value)) return false;
            if (e.type == EventType.MouseDown || e.type == EventType.MouseDrag) e.Use();
            return e.type != EventType.MouseUp;
        }
        static Vector2 PointerGui() { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); }

        public static float HorizontalSlider(Rect r, float value, float left, float right)
        {
            return Slider(r, value, left, right, true);
        }
        public static float VerticalSlider(Rect r, float value, float top, float bottom)
        {
            return Slider(r, value, top, bottom, false);
        }
        static float Slider(Rect r, float value, float start, float end, bool horizontal)
        {
            Event e = Event.current;
            string id = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(current) + ":" + (controlIndex++);
            Record(horizontal ? "hslider" : "vslider", r, value.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            if (!enabled) return value;
            if (e.type == EventType.MouseDown && Inside(r, e.mousePosition)) hotSlider = id;
            if (hotSlider != id || !(e.type == EventType.MouseDown || e.type == EventType.MouseDrag || e.type == EventType.MouseUp)) return value;
            float t = horizontal ? (e.mousePosition.x - r.x) / r.width : (e.mousePosition.y - r.y) / r.height;
            float v = start + Mathf.Clamp01(t) * (end - start);
            e.Use();
            if (v != value) changed = true;
            return v;
        }
    }
}
