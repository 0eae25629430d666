// Engine stand-in: the immediate-mode GUI. Every control drawn goes on the frame's screen list;
// a control whose text is the host's pending click returns clicked, once.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft }

	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public float fixedWidth, fixedHeight;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public RectOffset padding = new RectOffset(), margin = new RectOffset(), border = new RectOffset();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), toggle = new GUIStyle();

		public GUIStyle GetStyle(string styleName)
		{
			switch (styleName.ToLower())
			{
				case "button": return button;
				case "textfield": return textField;
				case "toggle": return toggle;
				default: return label;
			}
		}
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
	}

	public sealed class GUILayoutOption
	{
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin = new GUISkin();

		internal static void draw(string entry) { EngineHost.frameScreen.Add(entry); }

		internal static bool clicked(string kind, string text)
		{
			draw(kind + ": " + text);
			if (EngineHost.click == null || EngineHost.click.Trim() != text.Trim()) return false;
			EngineHost.click = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return clicked("button", text); }
		public static void Box(Rect position, string text) { draw("box: " + text); }
	}

	public class GUILayout
	{
		/// <summary>
		/// Unity lays the window out and calls func later; here func runs at once and the rect
		/// comes back unchanged.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, GUI.WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		/// <summary>
		/// Layout groups, spacing, options and scroll views do nothing here, unlike Unity; controls
		/// are only listed in draw order, without positions or sizes.
		/// </summary>
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.draw("label: " + text); }

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.draw("label " + style.normal.textColor + ": " + text);
		}

		public static void Box(Texture image, params GUILayoutOption[] options) { GUI.draw("box: " + image); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.clicked("button", text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.clicked("button", content.text); }

		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			return GUI.clicked(value ? "toggle [x]" : "toggle [ ]", text) ? !value : value;
		}

		public static string TextField(string text, int maxLength, params GUILayoutOption[] options)
		{
			if (EngineHost.text != null)
			{
				text = EngineHost.text.Length > maxLength ? EngineHost.text.Substring(0, maxLength) : EngineHost.text;
				EngineHost.text = null;
			}
			GUI.draw("field: " + text);
			return text;
		}

		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
		{
			int picked = selected;
			for (int i = 0; i < texts.Length; i++)
				if (GUI.clicked(i == selected ? "cell [x]" : "cell", texts[i])) picked = i;
			return picked;
		}
	}
}
