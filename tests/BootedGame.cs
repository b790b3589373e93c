// The shared fixture: builds what the start builds, in a temporary folder, and steps past the
// quit request that the licence check makes; every test goes on from the state it leaves.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using WELRENIX.Settings.Serializables;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class BootedGame
	{
		/// <summary>The temporary folder that stands for the install folder and the user's home.</summary>
		public readonly string Folder;

		/// <summary>Application.dataPath of the booted game.</summary>
		public readonly string DataPath;

		/// <summary>The frames the start ran until its quit request ended the loop.</summary>
		public readonly int FramesToQuit;

		/// <summary>The OnApplicationQuit messages that the quit sent to an object of the scene.</summary>
		public readonly int QuitMessages;

		/// <summary>What the start logged.</summary>
		public readonly List<string> BootLog;

		public BootedGame()
		{
			Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			DataPath = Path.Combine(Folder, "Game_Data");
			CopyFolder(Path.Combine(AppContext.BaseDirectory, "Game_Data"), DataPath);
			File.Copy(Path.Combine(AppContext.BaseDirectory, "GameBuildInfo.xml"), Path.Combine(Folder, "GameBuildInfo.xml"));
			// Saves go to the Documents folder of the user's home.
			Directory.CreateDirectory(Path.Combine(Folder, "Documents"));
			Environment.SetEnvironmentVariable("HOME", Folder);

			// What an earlier session stored when its settings were saved.
			EngineHost.PlayerPrefsPath = Path.Combine(Folder, "PlayerPrefs.txt");
			new FloatSetting { ID = "Options.MusicVolume", Value = 0.25f }.Save();
			PlayerPrefs.Save();
			EngineHost.PlayerPrefsPath = Path.Combine(Folder, "PlayerPrefs.txt");

			Scenes.Register();
			Program.Boot(DataPath);
			new GameObject("QuitProbe").AddComponent<QuitProbe>();
			FramesToQuit = EngineHost.RunUntilQuit(1000);
			QuitMessages = QuitProbe.Count;
			BootLog = new List<string>(EngineHost.Log);
		}

		private static void CopyFolder(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string folder in Directory.GetDirectories(from))
			{
				CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
			}
		}

		/// <summary>Counts the OnApplicationQuit messages it gets.</summary>
		private class QuitProbe : MonoBehaviour
		{
			public static int Count;

			private void OnApplicationQuit()
			{
				Count++;
			}
		}
	}

	[CollectionDefinition("Game")]
	public class GameCollection : ICollectionFixture<BootedGame>
	{
	}
}
