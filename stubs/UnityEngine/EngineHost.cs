// The host side of the engine stand-in (no Unity counterpart): the start, tests and tries drive the player loop through it; game code never uses it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Drives the stand-in: scenes and prefabs, frames, input, clicks, the log. See PlayerLoop for the frame order.</summary>
	public static class EngineHost
	{
		static string s_playerPrefsPath;

		/// <summary>Application.dataPath (default: the program's folder).</summary>
		public static string DataPath
		{
			get { return Application.s_dataPath; }
			set { Application.s_dataPath = value; }
		}

		/// <summary>The PlayerPrefs file (default: dataPath/../PlayerPrefs.txt); setting it makes the next use read that file.</summary>
		public static string PlayerPrefsPath
		{
			get { return s_playerPrefsPath ?? Path.Combine(DataPath, "..", "PlayerPrefs.txt"); }
			set
			{
				s_playerPrefsPath = value;
				PlayerPrefs.Unload();
			}
		}

		/// <summary>Game seconds per frame (default 1/60).</summary>
		public static float FrameTime { get; set; } = 1f / 60f;

		/// <summary>True once Application.Quit was called.</summary>
		public static bool QuitRequested { get { return Application.s_quitRequested; } }

		/// <summary>Every Debug.Log* line as "Log: text", "Warning: text", "Error: text" or "Exception: text".</summary>
		public static IList<string> Log { get { return Debug.s_log; } }

		/// <summary>Input.mousePosition.</summary>
		public static Vector3 MousePosition
		{
			get { return Input.mousePosition; }
			set { Input.mousePosition = value; }
		}

		/// <summary>Empties Log.</summary>
		public static void ClearLog()
		{
			Debug.s_log.Clear();
		}

		/// <summary>Registers the builder of a scene; its index is the registration order. Awake waits until the builder returns.</summary>
		public static void RegisterScene(string name, Action build)
		{
			int index = PlayerLoop.s_sceneNames.IndexOf(name);
			if (index >= 0)
			{
				PlayerLoop.s_sceneBuilders[index] = build;
				return;
			}
			PlayerLoop.s_sceneNames.Add(name);
			PlayerLoop.s_sceneBuilders.Add(build);
		}

		/// <summary>Makes Resources.Load(path) return the prefab. A GameObject becomes an asset: never active, only copied by Instantiate (register it before adding its components, so they get no Awake).</summary>
		public static void RegisterPrefab(string path, Object prefab)
		{
			Resources.s_registered[path] = prefab;
			GameObject go = prefab as GameObject ?? (prefab as Component)?.gameObject;
			if (go != null)
			{
				go.m_asset = true;
			}
		}

		/// <summary>Builds scene 0 as the player does at start (no OnLevelWasLoaded).</summary>
		public static void LoadFirstScene()
		{
			if (PlayerLoop.s_sceneNames.Count == 0)
			{
				Debug.LogError("No scene registered: nothing to load.");
				return;
			}
			PlayerLoop.Activate(0, false, true);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			PlayerLoop.Step();
		}

		/// <summary>Runs that many frames.</summary>
		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				PlayerLoop.Step();
			}
		}

		/// <summary>Steps until a frame in which Application.Quit was called has ended (or maxFrames ran); returns the frames run.</summary>
		public static int RunUntilQuit(int maxFrames)
		{
			int frames = 0;
			while ((!QuitRequested || PlayerLoop.s_quitPending) && frames < maxFrames)
			{
				PlayerLoop.Step();
				frames++;
			}
			return frames;
		}

		/// <summary>The key (or mouse button, KeyCode.Mouse0..) goes down in the next frame and up in the one after.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.s_pendingDown.Add(key);
			Input.s_pressed.Add(key);
		}

		/// <summary>The key goes down in the next frame and stays held until ReleaseKey.</summary>
		public static void HoldKey(KeyCode key)
		{
			Input.s_pendingDown.Add(key);
		}

		/// <summary>The held key goes up in the next frame.</summary>
		public static void ReleaseKey(KeyCode key)
		{
			Input.s_pendingUp.Add(key);
		}

		/// <summary>What NGUI's UICamera does on a click: SendMessage("OnClick"), at once.</summary>
		public static void Click(GameObject go)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>What NGUI's UICamera does on a double click: SendMessage("OnDoubleClick"), at once.</summary>
		public static void DoubleClick(GameObject go)
		{
			go.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>An OnGUI button (GUI.Button, GUILayout.Button) with that label reports a click in the next frame; a toggle with that label flips.</summary>
		public static void ClickButton(string label)
		{
			GUI.s_pendingClicks.Add(label);
		}

		/// <summary>The next OnGUI text field drawn (GUI.TextField, GUILayout.TextField) returns this text.</summary>
		public static void TypeText(string text)
		{
			GUI.s_typed = text;
		}

		/// <summary>The texts of the OnGUI labels, buttons, toggles and text fields drawn in the last frame.</summary>
		public static IList<string> GuiTexts { get { return GUI.s_lastDrawn; } }
	}
}
