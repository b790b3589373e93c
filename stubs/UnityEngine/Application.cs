// Stands in for Unity's Application, AsyncOperation, Time, Debug, Screen, PlayerPrefs, Resources (TextAsset), LayerMask and RenderSettings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's static engine services with plain process state: level loads go to
	/// PlayerLoop, time moves a fixed step per frame, logs and preferences go to a list and a JSON
	/// file, and assets come from host registrations or files.
	/// </summary>
	public sealed class Application
	{
		internal static string s_dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		internal static int s_loadedLevel = -1;
		internal static bool s_quitRequested;

		public static string dataPath { get { return s_dataPath; } }
		/// <summary>
		/// Fixed at false in this stub, whereas Unity reports true while running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool runInBackground { get; set; }
		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevel >= 0 ? PlayerLoop.s_sceneNames[s_loadedLevel] : ""; } }

		/// <summary>Ends the player loop after this frame; OnApplicationQuit is sent then. Objects stay as they are.</summary>
		public static void Quit()
		{
			s_quitRequested = true;
			PlayerLoop.s_quitPending = true;
		}

		#region Level loading
		public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name, -1, false, true); }
		public static void LoadLevel(int index) { PlayerLoop.LoadLevel(null, index, false, true); }
		public static void LoadLevelAdditive(string name) { PlayerLoop.LoadLevel(name, -1, true, true); }
		public static void LoadLevelAdditive(int index) { PlayerLoop.LoadLevel(null, index, true, true); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return PlayerLoop.LoadLevel(levelName, -1, false, false); }
		public static AsyncOperation LoadLevelAsync(int index) { return PlayerLoop.LoadLevel(null, index, false, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return PlayerLoop.LoadLevel(levelName, -1, true, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return PlayerLoop.LoadLevel(null, index, true, false); }
		#endregion
	}

	/// <summary>A level load: progress stops at 0.9 while allowSceneActivation is false; isDone once the level is active.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int m_level;
		internal bool m_additive;
		internal bool m_sync;
		internal float m_progress;
		internal bool m_isDone;

		internal AsyncOperation()
		{
		}

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	/// <summary>Game time advances by EngineHost.FrameTime (times timeScale) each frame, so runs repeat exactly.</summary>
	public sealed class Time
	{
		internal static double s_time;
		internal static int s_frameCount;

		public static float time { get { return (float)s_time; } }
		/// <summary>
		/// Same as time in this stub, whereas Unity advances fixedTime in fixed-timestep
		/// increments.
		/// </summary>
		public static float fixedTime { get { return (float)s_time; } }
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Here this is frame count times FrameTime, so it follows the stepped clock; in Unity it
		/// is wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get { return s_frameCount * EngineHost.FrameTime; } }
		public static int frameCount { get { return s_frameCount; } }
	}

	/// <summary>Prints to stdout and keeps every line in EngineHost.Log as "Log: ...", "Warning: ...", "Error: ..." or "Exception: ...".</summary>
	public sealed class Debug
	{
		internal static readonly List<string> s_log = new List<string>();

		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Write("Log", message); }
		public static void Log(object message, Object context) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }

		internal static void Exception(Exception e)
		{
			Write("Exception", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static void Write(string type, object message)
		{
			string line = type + ": " + message;
			s_log.Add(line);
			Console.WriteLine(line);
		}
	}

	/// <summary>Plain state: SetResolution changes width, height and fullScreen; the resolution list is fixed.</summary>
	public sealed class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		/// <summary>
		/// Always 1920x1080 in this stub, whereas Unity reports the display's actual resolution.
		/// </summary>
		public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

		public static Resolution[] resolutions
		{
			get
			{
				int[] sizes = { 1024, 768, 1280, 720, 1280, 1024, 1366, 768, 1600, 900, 1920, 1080 };
				Resolution[] list = new Resolution[sizes.Length / 2];
				for (int i = 0; i < list.Length; i++)
				{
					list[i] = new Resolution { width = sizes[2 * i], height = sizes[2 * i + 1] };
				}
				return list;
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	/// <summary>Kept in one JSON file (EngineHost.PlayerPrefsPath), read on first use and written by Save and on quit.</summary>
	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> s_prefs;

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (s_prefs == null)
				{
					string path = EngineHost.PlayerPrefsPath;
					s_prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return s_prefs;
			}
		}

		/// <summary>Forgets the loaded values, so the next use reads the file again.</summary>
		internal static void Unload()
		{
			s_prefs = null;
		}

		static string Get(string key, char type)
		{
			string value;
			return Prefs.TryGetValue(key, out value) && value[0] == type ? value.Substring(1) : null;
		}

		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v != null ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v != null ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Prefs[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Prefs[key] = "s" + value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }

		public static void Save()
		{
			string path = EngineHost.PlayerPrefsPath;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path, JsonSerializer.Serialize(Prefs));
		}

		internal static void SaveIfLoaded()
		{
			if (s_prefs != null)
			{
				Save();
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public byte[] bytes { get; internal set; }
	}

	/// <summary>
	/// Load gives the object the host registered under the path (a component of a registered GameObject when a Component
	/// type is asked for), else a file under dataPath/Resources: .xml/.txt as a TextAsset, .wav/.ogg as a blank AudioClip.
	/// </summary>
	public sealed class Resources
	{
		internal static readonly Dictionary<string, Object> s_registered = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object registered;
			if (s_registered.TryGetValue(path, out registered))
			{
				GameObject go = registered as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
				{
					return go.GetComponent(systemTypeInstance);
				}
				return systemTypeInstance.IsInstanceOfType(registered) ? registered : null;
			}
			string file = Path.Combine(Application.dataPath, "Resources", path);
			foreach (string extension in new[] { ".xml", ".txt", ".wav", ".ogg" })
			{
				if (!File.Exists(file + extension))
				{
					continue;
				}
				byte[] bytes = File.ReadAllBytes(file + extension);
				Object asset = extension == ".xml" || extension == ".txt" ? new TextAsset { bytes = bytes } : new AudioClip(bytes);
				if (systemTypeInstance.IsInstanceOfType(asset))
				{
					asset.name = Path.GetFileName(path);
					return asset;
				}
			}
			return null;
		}

		/// <summary>
		/// Empty in this stub, whereas Unity frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Finished at once in this stub, whereas Unity's operation completes over later
			// frames.
			return new AsyncOperation { m_progress = 1f, m_isDone = true };
		}
	}

	/// <summary>Built-in layers by name; other names get user layers from 8 upward, the same for the same name.</summary>
	public struct LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		/// <summary>
		/// An unknown name is added as a new layer in this stub, whereas Unity returns -1 for a
		/// name no layer has.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!s_layers.Contains(layerName))
			{
				s_layers.Add(layerName);
			}
			return s_layers.IndexOf(layerName);
		}
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; }
	}
}
