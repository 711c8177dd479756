// Stand-in for the Unity engine, which cannot run here: immediate-mode GUI that records what each frame draws
// and acts on the frame's click, typing and key.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name;
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		/// <summary>
		/// A string becomes a new style holding only that name, unlike Unity, which looks the name
		/// up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
	}

	public class GUISkin : Object { }

	public class GUILayoutOption
	{
		public float width;
	}

	public class GUIContent
	{
		public string text = "", tooltip = "";
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public enum EventType
	{
		MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, Used = 12,
		keyDown = KeyDown, keyUp = KeyUp
	}

	public class Event
	{
		public EventType type = EventType.Repaint;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public Vector2 mousePosition { get { return GUI.matrix.InversePoint(Input.GuiMouse); } }
		public static Event current = new Event();
	}

	// One control that a frame drew: its kind, its rectangle on the screen, its text and its tooltip.
	public class DrawnControl
	{
		public string Kind, Text, Tooltip, Style;
		public Rect Rect;
		public bool Enabled;
		public string PlainText { get { return Regex.Replace(Text ?? "", "<[^>]*>", ""); } }
		public override string ToString()
		{
			return Kind + " [" + Rect + "] " + PlainText.Replace("\r", "").Replace("\n", " | ") + (string.IsNullOrEmpty(Tooltip) ? "" : " {" + Tooltip + "}") + (Enabled ? "" : " (disabled)");
		}
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white, contentColor = Color.white;
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static string tooltip = "";
		public static List<DrawnControl> LastFrame = new List<DrawnControl>();
		static List<DrawnControl> drawing = new List<DrawnControl>();
		static bool clickUsed;
		static int textAreaIndex, keyboardFocus;

		internal static void Reset()
		{
			LastFrame = new List<DrawnControl>();
			drawing = new List<DrawnControl>();
			keyboardFocus = 0;
		}

		internal static void BeginFrame()
		{
			drawing = new List<DrawnControl>();
			clickUsed = false;
			textAreaIndex = 0;
			tooltip = "";
			enabled = true;
			matrix = Matrix4x4.identity;
			color = contentColor = Color.white;
			Event.current = new Event();
			// Event.current is only ever a key event or Repaint here, unlike Unity, which also
			// delivers mouse and Layout events to OnGUI.
			foreach (KeyCode k in System.Enum.GetValues(typeof(KeyCode)))
			{
				if (k >= KeyCode.Mouse0) continue;
				if (Input.GetKeyUp(k)) Event.current = new Event { type = EventType.KeyUp, keyCode = k };
				else if (Input.GetKeyDown(k) && !Event.current.isKey) Event.current = new Event { type = EventType.KeyDown, keyCode = k };
			}
		}

		internal static void EndFrame() { LastFrame = drawing; }

		static Rect Screen(Rect r)
		{
			Vector3 p = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), s = matrix.MultiplyVector(new Vector3(r.width, r.height, 0));
			return new Rect(p.x, p.y, s.x, s.y);
		}

		static bool Record(string kind, Rect rect, string text, string tip = null, GUIStyle style = null)
		{
			Rect s = Screen(rect);
			drawing.Add(new DrawnControl { Kind = kind, Rect = s, Text = text, Tooltip = tip, Enabled = enabled, Style = style == null ? null : style.name });
			bool under = s.Contains(Input.GuiMouse);
			if (under && !string.IsNullOrEmpty(tip)) tooltip = tip;
			return under;
		}

		static bool Clicked(bool under)
		{
			if (!under || !enabled || clickUsed || !Input.GetMouseButtonUp(0)) return false;
			clickUsed = true;
			return true;
		}

		static string TextOf(Texture2D t) { return t == null ? "" : "[" + t.name + "]"; }

		public static bool Button(Rect r, string text) { return Clicked(Record("Button", r, text)); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Clicked(Record("Button", r, text, null, style)); }
		public static bool Button(Rect r, Texture2D image, GUIStyle style) { return Clicked(Record("Button", r, TextOf(image), null, style)); }
		public static bool Button(Rect r, GUIContent c, GUIStyle style) { return Clicked(Record("Button", r, c.text, c.tooltip, style)); }

		public static bool RepeatButton(Rect r, string text, GUIStyle style)
		{
			bool under = Record("RepeatButton", r, text, null, style);
			return under && enabled && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0));
		}

		public static void Label(Rect r, string text) { Record("Label", r, text); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, null, style); }
		public static void Label(Rect r, Texture2D image) { Record("Label", r, TextOf(image)); }
		public static void Box(Rect r, string text) { Record("Box", r, text); }
		public static void DrawTexture(Rect r, Texture2D image) { Record("Texture", r, TextOf(image)); }
		/// <summary>
		/// The texture coordinates are ignored here, unlike Unity, which draws only that part of
		/// the texture.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect r, Texture2D image, Rect coords) { Record("Texture", r, TextOf(image)); }

		public static float HorizontalSlider(Rect r, float value, float min, float max)
		{
			bool under = Record("Slider", r, value.ToString("0.###"));
			if (under && enabled && (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0)))
			{
				Rect s = Screen(r);
				value = Mathf.Lerp(min, max, (Input.GuiMouse.x - s.x) / s.width);
			}
			return value;
		}

		public static string TextArea(Rect r, string text, int maxLength, GUIStyle style) { return Edit(r, text, maxLength); }

		internal static string Edit(Rect r, string text, int maxLength)
		{
			int index = textAreaIndex++;
			bool under = Record("TextArea", r, text);
			if (!enabled) return text;
			if (under && Input.GetMouseButtonUp(0)) keyboardFocus = index;
			if (index != keyboardFocus) return text;
			text = text ?? "";
			// Typing only appends at the end and Backspace only drops the last character, unlike
			// Unity's text area, which edits at a cursor.
			if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
			foreach (char c in Input.inputString)
			{
				if (c == '\b') continue;
				if (maxLength < 0 || text.Length < maxLength) text += c;
			}
			return text;
		}
	}

	public static class GUILayout
	{
		static readonly Rect area = new Rect(0, 0, 200, 20);
		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		/// <summary>
		/// Every layout text area gets one fixed rectangle and ignores its options here, unlike
		/// Unity, which places it by layout.
		/// </summary>
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Edit(area, text, -1); }
	}
}
