// Stands in for Unity's immediate-mode GUI (GUI, GUILayout) used by the debug windows: no drawing; clicks and typed text come
// from EngineHost, and the texts of the controls drawn in a frame are kept for it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		/// <summary>Labels the host asked to click; a button with that label reports it in the next frame's OnGUI.</summary>
		internal static readonly List<string> s_pendingClicks = new List<string>();
		internal static readonly List<string> s_clicks = new List<string>();

		/// <summary>The texts of the labels, buttons, toggles and text fields drawn in this frame's OnGUI pass and in the last one.</summary>
		internal static List<string> s_drawn = new List<string>();
		internal static List<string> s_lastDrawn = new List<string>();

		/// <summary>Text the host typed: the next text field drawn takes it.</summary>
		internal static string s_typed;

		public static Color backgroundColor { get; set; } = Color.white;
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		/// <summary>True once, in the OnGUI pass of the frame after EngineHost.ClickButton(text).</summary>
		public static bool Button(Rect position, string text)
		{
			s_drawn.Add(text);
			return s_clicks.Remove(text);
		}

		public static void DragWindow()
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			return value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			return selected;
		}

		/// <summary>Returns the text the host typed, once; else the text as it was.</summary>
		public static string TextField(Rect position, string text)
		{
			if (s_typed != null)
			{
				text = s_typed;
				s_typed = null;
			}
			s_drawn.Add(text);
			return text;
		}

		/// <summary>A click on the toggle's label (EngineHost.ClickButton) flips it.</summary>
		public static bool Toggle(Rect position, bool value, string text)
		{
			s_drawn.Add(text);
			return s_clicks.Remove(text) ? !value : value;
		}

		/// <summary>Calls the window function at once.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}
	}

	public sealed class GUILayoutOption
	{
	}

	public class GUILayout
	{
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.s_drawn.Add(text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.TextField(new Rect(), text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.Toggle(new Rect(), value, text); }

		/// <summary>True once, in the OnGUI pass of the frame after EngineHost.ClickButton(text).</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.Button(new Rect(), text);
		}

		/// <summary>Calls the window function at once.</summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			return GUI.Window(id, screenRect, func, text);
		}
	}
}
