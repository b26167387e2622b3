// Stand-in for the Unity engine: the immediate-mode GUI, recorded as text instead of drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
    }

    public class GUIContent
    {
        public string text;
        public string tooltip;

        public GUIContent(string text, string tooltip)
        {
            this.text = text;
            this.tooltip = tooltip;
        }
    }

    /// <summary>One thing a frame's OnGUI drew: its kind, rect in screen pixels, rect in the
    /// coordinates the script used (groups applied, matrix not), text, texture and style name.</summary>
    public sealed class GuiElement
    {
        public string Kind;
        public Rect ScreenRect;
        public Rect GuiRect;
        public string Text = "";
        public string Texture = "";
        public string Tooltip = "";
        public string Style = "";

        public override string ToString()
        {
            string what = Texture.Length > 0 ? "[" + Texture + "]" : "";
            if (Text.Length > 0)
                what = what.Length > 0 ? what + " " + Text : Text;
            if (Tooltip.Length > 0)
                what += " {" + Tooltip + "}";
            Rect r = ScreenRect;
            return Kind + (Style.Length > 0 ? ":" + Style : "") + " (" + Mathf.RoundToInt(r.x) + ", " + Mathf.RoundToInt(r.y) + ", " + Mathf.RoundToInt(r.width) + ", " + Mathf.RoundToInt(r.height) + ") " + what.Replace("\n", "\\n");
        }
    }

    public static class GUI
    {
        private static readonly List<Vector2> itsGroups = new List<Vector2>();
        private static List<GuiElement> itsDrawn = new List<GuiElement>();
        internal static List<GuiElement> itsLastFrame = new List<GuiElement>();
        internal static string itsClickText;
        internal static Vector2? itsClickPoint;
        internal static bool itsClickTaken;
        internal static string itsTypedText;
        internal static bool itsTypedTaken;
        private static Vector2? itsMouse;
        private static string itsTooltip = "";

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static int depth { get; set; }

        public static string tooltip
        {
            get { return itsTooltip; }
        }

        // Scripts with a lower depth draw last, on top; each OnGUI starts from an identity matrix.
        internal static void RunFrame(List<MonoBehaviour> behaviours)
        {
            itsDrawn = new List<GuiElement>();
            itsTooltip = "";
            itsClickTaken = false;
            itsTypedTaken = false;
            if (itsClickPoint.HasValue)
                itsMouse = itsClickPoint;
            List<MonoBehaviour> guis = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.IsAlive && mb.itsStarted && mb.itsGameObject.activeInHierarchy && Messages.For(mb.GetType()).OnGUI != null)
                    guis.Add(mb);
            List<MonoBehaviour> ordered = new List<MonoBehaviour>(guis);
            ordered.Sort((a, b) => b.itsGuiDepth != a.itsGuiDepth ? b.itsGuiDepth.CompareTo(a.itsGuiDepth) : guis.IndexOf(a).CompareTo(guis.IndexOf(b)));
            foreach (MonoBehaviour mb in ordered)
            {
                matrix = Matrix4x4.identity;
                depth = 0;
                itsGroups.Clear();
                Messages.Call(mb, Messages.For(mb.GetType()).OnGUI);
                mb.itsGuiDepth = depth;
            }
            itsLastFrame = itsDrawn;
            itsClickText = null;
            itsClickPoint = null;
            itsTypedText = null;
        }

        private static Vector2 Offset
        {
            get
            {
                Vector2 o = Vector2.zero;
                foreach (Vector2 g in itsGroups)
                    o += g;
                return o;
            }
        }

        private static GuiElement Record(string kind, Rect position, string text, Texture image, GUIStyle style)
        {
            Vector2 o = Offset;
            Rect gui = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
            Vector3 a = matrix.MultiplyPoint3x4(new Vector3(gui.x, gui.y, 0));
            Vector3 b = matrix.MultiplyPoint3x4(new Vector3(gui.x + gui.width, gui.y + gui.height, 0));
            GuiElement e = new GuiElement
            {
                Kind = kind,
                GuiRect = gui,
                ScreenRect = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y)),
                Text = text ?? "",
                Texture = image != null ? image.name : "",
                Style = style != null ? style.name : "",
            };
            itsDrawn.Add(e);
            return e;
        }

        public static void BeginGroup(Rect position)
        {
            BeginGroup(position, "");
        }

        public static void BeginGroup(Rect position, string text)
        {
            if (!string.IsNullOrEmpty(text))
                Record("group", position, text, null, null);
            itsGroups.Add(new Vector2(position.x, position.y));
        }

        public static void EndGroup()
        {
            if (itsGroups.Count > 0)
                itsGroups.RemoveAt(itsGroups.Count - 1);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("label", position, text, null, style);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Record("texture", position, null, image, null);
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
            Record("texture", position, null, image, null);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Clicked(Record("button", position, text, null, style));
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Clicked(Record("button", position, null, image, style));
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            GuiElement e = Record("button", position, content.text, null, style);
            e.Tooltip = content.tooltip ?? "";
            bool clicked = Clicked(e);
            if (e.Tooltip.Length > 0 && (clicked || (itsMouse.HasValue && e.GuiRect.Contains(itsMouse.Value))))
                itsTooltip = e.Tooltip;
            return clicked;
        }

        // A click the host queued is taken by the first button it matches this frame.
        private static bool Clicked(GuiElement e)
        {
            if (itsClickTaken)
                return false;
            bool hit = itsClickPoint.HasValue
                ? e.GuiRect.Contains(itsClickPoint.Value)
                : itsClickText != null && (e.Text == itsClickText || (e.Texture.Length > 0 && e.Texture == itsClickText) || (e.Tooltip.Length > 0 && e.Tooltip == itsClickText));
            if (hit)
            {
                itsClickTaken = true;
                itsMouse = new Vector2(e.GuiRect.x + e.GuiRect.width / 2, e.GuiRect.y + e.GuiRect.height / 2);
            }
            return hit;
        }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            if (itsTypedText != null && !itsTypedTaken)
            {
                itsTypedTaken = true;
                text = itsTypedText.Length > maxLength ? itsTypedText.Substring(0, maxLength) : itsTypedText;
            }
            Record("textfield", position, text, null, style);
            return text;
        }
    }
}
