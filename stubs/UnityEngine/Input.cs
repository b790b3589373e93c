// Stands in for Unity's Input (driven by EngineHost), Event (the key seen by OnGUI) and the full KeyCode enum.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Keys and mouse buttons pressed through EngineHost: down in the frame after the request, up when released.</summary>
	public sealed class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static readonly List<KeyCode> s_down = new List<KeyCode>();
		static readonly List<KeyCode> s_up = new List<KeyCode>();
		internal static readonly List<KeyCode> s_pendingDown = new List<KeyCode>();
		internal static readonly List<KeyCode> s_pendingUp = new List<KeyCode>();
		/// <summary>Keys pressed with EngineHost.PressKey: released in the frame after they went down.</summary>
		internal static readonly List<KeyCode> s_pressed = new List<KeyCode>();
		static readonly List<KeyCode> s_releaseNext = new List<KeyCode>();

		/// <summary>
		/// Unity reads the pointer from the system, but here it changes only when the host sets it.
		/// </summary>
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return s_held.Count > 0; } }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		internal static void BeginFrame()
		{
			s_down.Clear();
			s_up.Clear();
			s_up.AddRange(s_releaseNext.Concat(s_pendingUp));
			s_releaseNext.Clear();
			s_releaseNext.AddRange(s_pressed);
			s_down.AddRange(s_pendingDown);
			s_pendingUp.Clear();
			s_pendingDown.Clear();
			s_pressed.Clear();
			s_held.ExceptWith(s_up);
			s_held.UnionWith(s_down);
			GUI.s_clicks.AddRange(GUI.s_pendingClicks);
			GUI.s_pendingClicks.Clear();
		}

		/// <summary>The event OnGUI sees this frame: the first key that went down, if any.</summary>
		internal static Event GuiEvent()
		{
			// Unity sends OnGUI one key event for each key that went down, along with other kinds
			// of event. Here OnGUI sees at most the first key of the frame, and a frame with no
			// key gives isKey false.
			return new Event { isKey = s_down.Count > 0, keyCode = s_down.Count > 0 ? s_down[0] : KeyCode.None };
		}
	}

	public sealed class Event
	{
		internal static Event s_current;

		/// <summary>Set during OnGUI only.</summary>
		public static Event current { get { return s_current; } }
		public bool isKey { get; internal set; }
		public KeyCode keyCode { get; internal set; }
	}

	/// <summary>Unity 4's key codes, names and values.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote, Hash, Dollar, Ampersand = 38, Quote, LeftParen, RightParen, Asterisk, Plus, Comma, Minus, Period, Slash,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon, Less, Equals, Greater, Question, At,
		LeftBracket = 91, Backslash, RightBracket, Caret, Underscore, BackQuote,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print, SysReq, Break, Menu,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12, JoystickButton13,
		JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17, JoystickButton18, JoystickButton19,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5, Joystick1Button6,
		Joystick1Button7, Joystick1Button8, Joystick1Button9, Joystick1Button10, Joystick1Button11, Joystick1Button12, Joystick1Button13,
		Joystick1Button14, Joystick1Button15, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4, Joystick2Button5, Joystick2Button6,
		Joystick2Button7, Joystick2Button8, Joystick2Button9, Joystick2Button10, Joystick2Button11, Joystick2Button12, Joystick2Button13,
		Joystick2Button14, Joystick2Button15, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4, Joystick3Button5, Joystick3Button6,
		Joystick3Button7, Joystick3Button8, Joystick3Button9, Joystick3Button10, Joystick3Button11, Joystick3Button12, Joystick3Button13,
		Joystick3Button14, Joystick3Button15, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4, Joystick4Button5, Joystick4Button6,
		Joystick4Button7, Joystick4Button8, Joystick4Button9, Joystick4Button10, Joystick4Button11, Joystick4Button12, Joystick4Button13,
		Joystick4Button14, Joystick4Button15, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19
	}
}
