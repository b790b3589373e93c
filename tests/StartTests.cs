using System.IO;
using System.Linq;
using UnityEngine;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using WELRENIX.TransitionSystem;
using WELRENIX.Utility;
using Xunit;

namespace Tests
{
	[Collection("Game")]
	public class StartTests
	{
		private readonly BootedGame m_game;

		public StartTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void StartLoadsTheDataThenTheLicenceCheckQuits()
		{
			Assert.NotNull(GuiManager.Instance.GuiInterface);
			Assert.DoesNotContain(m_game.BootLog, line => line.Contains("GameDataLoader") || line.Contains("XML Load Error"));

			// Settings come from the shipped Settings.xml, their values from what was stored.
			SettingsManager settings = SettingsManager.Instance;
			Assert.Equal(0.25f, settings.GetSetting<FloatSetting>("Options.MusicVolume").Value);
			Assert.Equal(1f, settings.GetSetting<FloatSetting>("Options.SfxVolume").Value);
			Assert.Equal(KeyCode.F5, settings.GetSetting<KeyMappingSettings>("Options.KeyMappings").KeyMappings.Single(k => k.Action == "save").Key);
			Assert.Equal("1", StatManager.Instance.GetBuildInfo().VersionMajor);
			Assert.Equal(1280, Screen.width);
			Assert.True(Screen.fullScreen);
			Assert.All(SoundManager.Instance.GetAvailableClips(SoundManager.SearchCriteria.All, "music").ToList(), clip => Assert.Equal(0.25f, clip.VolumeModifier));
			Assert.Contains("FadeToBlackTransition", TransitionManager.Instance.GetTransitionNames());
			Assert.Equal("Nothing happens.", DefaultStringGenerator.Instance.GetMessage(DefaultStringGenerator.USE_NO, ""));

			// The Steam stand-in refuses: the player quits after the start-up frame.
			Assert.Null(Steamworks.SteamInterface);
			Assert.Contains(m_game.BootLog, line => line.Contains("Could not initialize the native Steamworks API"));
			Assert.True(EngineHost.QuitRequested);
			Assert.Equal(1, m_game.FramesToQuit);
			Assert.Equal(1, m_game.QuitMessages);

			// The key configuration hands the mapped keys to the keyboard handler.
			EngineHost.ClearLog();
			EngineHost.PressKey(KeyCode.F5);
			EngineHost.Step();
			Assert.Contains("Log: KeyboardInputHandler::NotifyHandler - F5", EngineHost.Log);
		}

		[Fact]
		public void ASecondStartReadsTheStoredSettingsAndPrefersTheDataFolder()
		{
			// The first session changes a setting and saves it, as the options window does.
			SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume").Value = 0.5f;
			SettingsManager.Instance.Save();
			// A Data folder with its own checklists, a broken Settings.xml and nothing else.
			string mods = Path.Combine(m_game.DataPath, "Data");
			Directory.CreateDirectory(mods);
			File.WriteAllText(Path.Combine(mods, "ChecklistCollection.xml"), "<ChecklistContainer><Checklist id=\"mod_list\" /></ChecklistContainer>");
			File.WriteAllText(Path.Combine(mods, "Settings.xml"), "<SettingsContainer><Setting");
			EngineHost.ClearLog();
			// A new process reads the stored preferences from their file again.
			EngineHost.PlayerPrefsPath = EngineHost.PlayerPrefsPath;
			GameObject shell = new GameObject("SecondStart");
			try
			{
				shell.AddComponent<GameSetup>();
				EngineHost.Step();

				Assert.Contains("mod_list", StatManager.Instance.GetChecklistNames());
				Assert.Contains(EngineHost.Log, line => line.StartsWith("Error: GameDataLoader::LoadDataFromFile"));
				Assert.Equal(0.5f, SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume").Value);
				Assert.Equal(0.25f, SettingsManager.Instance.GetSetting<FloatSetting>("Options.MusicVolume").Value);
				Assert.Equal("Nothing happens.", DefaultStringGenerator.Instance.GetMessage(DefaultStringGenerator.USE_NO, ""));
			}
			finally
			{
				Object.Destroy(shell);
				Directory.Delete(mods, true);
				SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume").Reset();
				EngineHost.Step();
			}
		}
	}
}
