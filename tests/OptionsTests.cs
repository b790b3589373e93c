/*
 * Integration tests that drive the booted game frame by frame through EngineHost and Scenes,
 * covering the options dialog, stored preferences, key rebinding, retro mode and the sound
 * manager's clips and audio actions. All tests in the "Game" collection share one booted game, so
 * settings, preferences, subscriptions and created objects outlive a test unless it undoes them.
 * Each test that changes settings ends in a finally block that unsubscribes its handlers, destroys
 * what it created and then calls RestoreSettings. Several checks reassign
 * EngineHost.PlayerPrefsPath to itself after PlayerPrefs.Save, so the next read comes from the
 * preferences file rather than from memory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using Xunit;
using GameAction = WELRENIX.GameData.Serializables.Action;
using Object = UnityEngine.Object;

namespace Tests
{
	/// <summary>
	/// The xUnit collection shares the BootedGame fixture with the other "Game" test classes, and
	/// tests in one collection do not run in parallel, which the shared singletons below need.
	/// </summary>
	[Collection("Game")]
	public class OptionsTests
	{
		/// <summary>
		/// Read only for its DataPath, where the resolution test writes and later deletes a Data
		/// folder.
		/// </summary>
		private readonly BootedGame m_game;

		public OptionsTests(BootedGame game)
		{
			m_game = game;
		}

		private static SoundManager Sounds
		{
			get { return SoundManager.Instance; }
		}

		/// <summary>
		/// The loaded check comes first, so a clip that was never loaded counts as not playing and
		/// GetLoadedClip is never asked for it.
		/// </summary>
		private static bool Playing(string clipId)
		{
			return Sounds.isClipAlreadyLoaded(clipId) && Sounds.GetLoadedClip(clipId).isPlaying;
		}

		private static T Setting<T>(string id) where T : Setting
		{
			return SettingsManager.Instance.GetSetting<T>(id);
		}

		/// <summary>Puts back the settings of the booted game: the defaults with the stored music volume of the fixture.</summary>
		private static void RestoreSettings()
		{
			// Closing the dialog first keeps an open options window from holding edited values
			// while the settings are reset beneath it.
			GuiManager.Instance.Post(GuiMessages.CloseDialog);
			SettingsManager.Instance.ResetAll();
			// ResetAll gives the defaults, where music is 0.8, so the fixture's 0.25 is set again
			// and saved; the audio test expects Source.volume to be 0.25 for a clip at full
			// volume.
			Setting<FloatSetting>("Options.MusicVolume").Value = 0.25f;
			SettingsManager.Instance.Save();
			KeyConfig.Instance.Initialize();
			Screen.SetResolution(1280, 720, true);
			// Available and loaded clips are both covered, so a clip held in only one of the two
			// lists still gets the music modifier 0.25 and the sfx modifier 1 that a save in a
			// test may have changed.
			foreach (ISoundClip clip in Sounds.GetAvailableClips(SoundManager.SearchCriteria.All, "music").Concat(Sounds.GetLoadedClips(SoundManager.SearchCriteria.All, "music")))
			{
				clip.VolumeModifier = 0.25f;
			}
			foreach (ISoundClip clip in Sounds.GetAvailableClips(SoundManager.SearchCriteria.All, "sfx").Concat(Sounds.GetLoadedClips(SoundManager.SearchCriteria.All, "sfx")))
			{
				clip.VolumeModifier = 1f;
			}
			EngineHost.Step(3);
		}

		[Fact]
		public void OptionsWindowSwitchesModesChangesSavesAndResetsTheSettings()
		{
			Scenes.ToMainMenu();
			// Counts SettingsSavedEvent posts; it goes to 1 after Save and to 3 after Default.
			int saved = 0;
			EventManager.EventDelegate<SettingsSavedEvent> onSaved = e => saved++;
			EventManager.Instance.Subscribe(onSaved);
			try
			{
				GuiManager.Instance.Post(GuiMessages.ShowOptionsDialog);
				EngineHost.Step(2);
				OptionsWindow options = Object.FindObjectOfType<OptionsWindow>();
				// ModeWindows[0] is the settings panel and [1] the credits panel; the first
				// checkbox of ModeSelector shows the settings panel and the second shows the
				// credits.
				SettingsWindow settings = (SettingsWindow)options.ModeWindows[0];
				GameObject credits = options.ModeWindows[1].gameObject;
				Assert.True(settings.gameObject.activeSelf);
				Assert.False(credits.activeSelf);
				// Opening the dialog starts the plain settings music; the retro variant only takes
				// over once retro audio is saved, further down.
				Assert.True(Sounds.GetLoadedClip("settings").isPlaying);
				Assert.False(Playing("retro_settings"));

				// The mode selector switches the panels.
				EngineHost.Click(options.ModeSelector.CheckBoxes[1].gameObject);
				Assert.True(credits.activeSelf);
				EngineHost.Click(options.ModeSelector.CheckBoxes[0].gameObject);
				EngineHost.Step();

				// The controls show the stored settings and change them.
				Assert.Equal(0.25f, settings.MusicVolume.SliderValue);
				Assert.True(settings.ScreenType.IsChecked);
				// The cast reaches the NGUI popup list, whose items give the offered sizes and
				// whose selection the test sets directly.
				UIPopupList resolutions = ((NguiPopList)settings.Resolution).PopList;
				Assert.Equal(new[] { "1920x1080", "1600x900", "1280x720" }, resolutions.items);
				Assert.Equal("1280x720", settings.Resolution.Selection);
				// Save stays disabled until a control differs from the stored value, and it is
				// enabled again after the edits below.
				Assert.Equal(WelrenixButton.ButtonMode.Disabled, settings.SaveButton.Mode);
				EngineHost.Click(settings.RetroAudio.gameObject);
				EngineHost.Click(settings.ScreenType.gameObject);
				((NguiSlider)settings.MusicVolume).Slider.sliderValue = 0.5f;
				((NguiSlider)settings.SoundEffectsVolume).Slider.sliderValue = 0.6f;
				// One frame lets the slider changes apply; the click sound then plays with the new
				// sfx modifier 0.6.
				EngineHost.Step();
				ISoundClip click = Sounds.GetLoadedClip("settings_click");
				Assert.True(click.isPlaying);
				Assert.Equal(0.6f, click.VolumeModifier);
				resolutions.selection = "1920x1080";
				Assert.Equal(WelrenixButton.ButtonMode.Enabled, settings.SaveButton.Mode);

				// Save stores them, posts SettingsSaved and applies the volumes and the resolution.
				EngineHost.Click(settings.SaveButton.gameObject);
				EngineHost.Step(2);
				// A single Save click posts the event exactly once.
				Assert.Equal(1, saved);
				PlayerPrefs.Save();
				// Reassigning the path reloads the preferences from the file, so the asserts below
				// check what was written to disk and not only what is in memory.
				EngineHost.PlayerPrefsPath = EngineHost.PlayerPrefsPath;
				// Booleans are stored as the strings "True" and "False", and the resolution as
				// separate width and height ints.
				Assert.Equal("True", PlayerPrefs.GetString("Options.RetroAudio", ""));
				Assert.Equal("False", PlayerPrefs.GetString("Options.Fullscreen", ""));
				Assert.Equal(0.5f, PlayerPrefs.GetFloat("Options.MusicVolume", 0f));
				Assert.Equal(0.6f, PlayerPrefs.GetFloat("Options.SfxVolume", 0f));
				Assert.Equal(1920, PlayerPrefs.GetInt("Options.Resolution.width", 0));
				Assert.Equal(1920, Screen.width);
				Assert.Equal(1080, Screen.height);
				Assert.False(Screen.fullScreen);
				// Save applies the volumes to every available clip by tag: 0.5 for music clips and
				// 0.6 for sfx clips.
				Assert.All(Sounds.GetAvailableClips(SoundManager.SearchCriteria.All, "music"), clip => Assert.Equal(0.5f, clip.VolumeModifier));
				Assert.All(Sounds.GetAvailableClips(SoundManager.SearchCriteria.All, "sfx"), clip => Assert.Equal(0.6f, clip.VolumeModifier));
				Assert.Equal("SETTINGS", settings.NotifyDialog.Title.Text);
				Assert.Equal("Your settings have been saved.", settings.NotifyDialog.Message.Text);
				// Under retro audio the retro settings music takes over.
				Scenes.StepUntil(() => Sounds.GetLoadedClip("settings").Volume == 0f);
				Assert.True(Sounds.GetLoadedClip("retro_settings").isPlaying);
				EngineHost.Click(settings.NotifyDialog.OkButton.gameObject);

				// Default resets every setting and saves.
				EngineHost.Click(settings.DefaultButton.gameObject);
				EngineHost.Step(2);
				// Default moves the count from 1 to 3, so its click posts the event twice.
				Assert.Equal(3, saved);
				Assert.Equal("False", PlayerPrefs.GetString("Options.RetroAudio", ""));
				// The defaults include music 0.8, 1280x720 and full screen, and after Default the
				// controls show the same values.
				Assert.Equal(0.8f, PlayerPrefs.GetFloat("Options.MusicVolume", 0f));
				Assert.Equal(1280, PlayerPrefs.GetInt("Options.Resolution.width", 0));
				Assert.False(settings.RetroAudio.IsChecked);
				Assert.True(settings.ScreenType.IsChecked);
				Assert.Equal(0.8f, settings.MusicVolume.SliderValue);
				Assert.Equal("1280x720", settings.Resolution.Selection);
				Assert.Equal(1280, Screen.width);
				Assert.True(Screen.fullScreen);
				// Once the controls match the saved defaults again, Save goes back to disabled.
				Assert.Equal(WelrenixButton.ButtonMode.Disabled, settings.SaveButton.Mode);
			}
			finally
			{
				// Unsubscribing before the restore keeps the handler off the shared event manager
				// when RestoreSettings saves.
				EventManager.Instance.Unsubscribe(onSaved);
				RestoreSettings();
			}
		}

		[Fact]
		public void AStoredResolutionBelowTheLowestOrOfAnotherAspectFallsBackToTheDefault()
		{
			Scenes.ToMainMenu();
			// A second start loads the checklists again: an empty list in the Data folder keeps it from adding the boot's twice.
			string mods = System.IO.Path.Combine(m_game.DataPath, "Data");
			System.IO.Directory.CreateDirectory(mods);
			System.IO.File.WriteAllText(System.IO.Path.Combine(mods, "ChecklistCollection.xml"), "<ChecklistContainer />");
			try
			{
				// Two bad stored sizes: 960x540 is smaller than the lowest size offered
				// (1280x720), and 1280x1024 has a different aspect. Each one must fall back to
				// 1280x720 in full screen.
				foreach (int[] size in new[] { new[] { 960, 540 }, new[] { 1280, 1024 } })
				{
					PlayerPrefs.SetInt("Options.Resolution.width", size[0]);
					PlayerPrefs.SetInt("Options.Resolution.height", size[1]);
					PlayerPrefs.Save();
					// The screen is set to 1600x900 windowed first, so the 1280x720 full-screen
					// result can only come from the fallback during the start.
					Screen.SetResolution(1600, 900, false);
					// The next start reads the stored preferences from their file.
					EngineHost.PlayerPrefsPath = EngineHost.PlayerPrefsPath;
					GameObject shell = new GameObject("ResolutionStart");
					try
					{
						// Adding GameSetup to a fresh object runs a new start, which reads the
						// preferences that were just reloaded.
						shell.AddComponent<GameSetup>();
						EngineHost.Step();
						Assert.Equal(1280, Screen.width);
						Assert.Equal(720, Screen.height);
						Assert.True(Screen.fullScreen);
						Assert.Equal(1280, Setting<ResolutionSetting>("Options.Resolution").Value.Width);
						// The fallback is written back to the preferences as well, so the height
						// stored there is now 720.
						Assert.Equal(720, PlayerPrefs.GetInt("Options.Resolution.height", 0));
					}
					finally
					{
						// The start object is destroyed and the game returns to the main menu each
						// time, so the second size starts from the same state as the first.
						Object.Destroy(shell);
						Scenes.ToMainMenu();
					}
				}
			}
			finally
			{
				// The Data folder is removed so that later starts in the shared game load the
				// normal checklists.
				System.IO.Directory.Delete(mods, true);
				RestoreSettings();
			}
		}

		[Fact]
		public void AKeyBoxTakesTheNextAllowedKeyAndTheHotkeyWorksInPlayAfterSave()
		{
			Scenes.NewGame();
			try
			{
				GuiManager.Instance.Post(GuiMessages.ShowOptionsDialog);
				EngineHost.Step(2);
				SettingsWindow settings = Object.FindObjectOfType<SettingsWindow>();
				// A box for each key mapping of the settings.
				Assert.Equal(Setting<KeyMappingSettings>("Options.KeyMappings").KeyMappings.Select(m => m.Action), settings.KeyMappings.Select(b => b.Command));
				WelrenixKeyChangeBox back = settings.KeyMappings.Find(b => b.Command == "back");
				WelrenixKeyChangeBox inventory = settings.KeyMappings.Find(b => b.Command == "inventory");
				Assert.Equal(KeyCode.Backspace, back.Key);
				Assert.Equal(KeyCode.I, inventory.Key);

				// Esc is not bound: it closes the dialog.
				EngineHost.Click(back.KeyBox.gameObject);
				EngineHost.Step();
				Assert.NotNull(Object.FindObjectOfType<PressKeyDialog>());
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Step(2);
				Assert.Null(Object.FindObjectOfType<PressKeyDialog>());
				Assert.Equal(KeyCode.Backspace, back.Key);

				// (after the button's one second against double clicks)
				EngineHost.Step(70);
				EngineHost.Click(back.KeyBox.gameObject);
				EngineHost.Step();
				PressKeyDialog dialog = Object.FindObjectOfType<PressKeyDialog>();
				Assert.Equal("back", dialog.Command.Text);
				// Each of these keys leaves the press-key dialog open and the binding unchanged;
				// the dialog only closes on a key it accepts.
				foreach (KeyCode refused in new[] { KeyCode.Alpha3, KeyCode.Keypad5, KeyCode.LeftArrow, KeyCode.RightApple, KeyCode.LeftControl, KeyCode.Return })
				{
					EngineHost.PressKey(refused);
					EngineHost.Step(2);
					Assert.NotNull(Object.FindObjectOfType<PressKeyDialog>());
				}
				Assert.Equal(KeyCode.Backspace, back.Key);

				// A key bound to another action is taken from it.
				EngineHost.PressKey(KeyCode.I);
				EngineHost.Step(2);
				Assert.Null(Object.FindObjectOfType<PressKeyDialog>());
				Assert.Equal(KeyCode.I, back.Key);
				Assert.Equal("I", back.KeyBox.Text);
				Assert.Equal(KeyCode.None, inventory.Key);
				EngineHost.Click(settings.SaveButton.gameObject);
				EngineHost.Step(2);
				GuiManager.Instance.Post(GuiMessages.CloseDialog);
				// I was still the inventory's key when it was pressed, so the inventory opened too.
				GuiManager.Instance.Post(GuiMessages.HideInventory);
				EngineHost.Step(2);

				// The binding is in the preferences file that the next start reads.
				EngineHost.PlayerPrefsPath = EngineHost.PlayerPrefsPath;
				KeyMappingSettings stored = new KeyMappingSettings { ID = "Options.KeyMappings" };
				stored.KeyMappings.Add(new KeyMapping { Action = "back", DefaultKey = KeyCode.Backspace });
				stored.KeyMappings.Add(new KeyMapping { Action = "inventory", DefaultKey = KeyCode.I });
				stored.Load();
				Assert.Equal(KeyCode.I, stored.KeyMappings[0].Key);
				Assert.Equal(KeyCode.None, stored.KeyMappings[1].Key);

				// In play the new key goes back, the old one no longer does.
				Scenes.Run(new LoadScene { Name = "Room2" });
				Assert.True(Scenes.In("Room2"));
				// Ten frames after Backspace the game is still in Room2, because the old back key
				// no longer goes back.
				EngineHost.PressKey(KeyCode.Backspace);
				EngineHost.Step(10);
				Assert.True(Scenes.In("Room2"));
				EngineHost.PressKey(KeyCode.I);
				EngineHost.Step(2);
				Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());
				// The mappings after the inventory's are bound as well: F8 toggles retro graphics.
				EngineHost.PressKey(KeyCode.F8);
				EngineHost.Step(3);
				Assert.True(Setting<BooleanSetting>("Options.RetroGraphics").Value);
			}
			finally
			{
				RestoreSettings();
			}
		}

		[Fact]
		public void DefaultBindsTheDefaultKeysAgainAndItsNoticeRunsNoEarlierOkAction()
		{
			Scenes.NewGame();
			try
			{
				GuiManager.Instance.Post(GuiMessages.ShowOptionsDialog);
				EngineHost.Step(2);
				SettingsWindow settings = Object.FindObjectOfType<SettingsWindow>();
				EngineHost.Click(settings.KeyMappings.Find(b => b.Command == "back").KeyBox.gameObject);
				EngineHost.Step();
				// K replaces Backspace as the back key, and it is saved so that Default has a
				// binding to undo.
				EngineHost.PressKey(KeyCode.K);
				EngineHost.Step(2);
				EngineHost.Click(settings.SaveButton.gameObject);
				EngineHost.Step(2);

				// A notice shown with an OK action runs it once; the Default button's notice has none.
				int oks = 0;
				// This action runs on the first OK click, so oks becomes 1. The Default notice has
				// no action of its own, and oks staying at 1 shows the earlier one is not run
				// again.
				settings.NotifyDialog.Show("NOTE", "A note.", "OK", () => oks++);
				EngineHost.Click(settings.NotifyDialog.OkButton.gameObject);
				// (after the OK button's one second against double clicks)
				EngineHost.Step(70);
				EngineHost.Click(settings.DefaultButton.gameObject);
				EngineHost.Step(2);
				EngineHost.Click(settings.NotifyDialog.OkButton.gameObject);
				Assert.Equal(1, oks);
				GuiManager.Instance.Post(GuiMessages.CloseDialog);

				// In play Backspace goes back again.
				Scenes.Run(new LoadScene { Name = "Room2" });
				EngineHost.PressKey(KeyCode.Backspace);
				Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle(), 300);
			}
			finally
			{
				RestoreSettings();
			}
		}

		[Fact]
		public void RetroModeSwapsMusicTransitionsAndCameraEffectsAndItsHotkeyTogglesIt()
		{
			Scenes.NewGame();
			// A camera that lives across scenes with the retro image effects, off as authored.
			GameObject camera = new GameObject("RetroCamera");
			// DontDestroyOnLoad keeps the camera and its effects alive through the load of Room1
			// later in the test.
			Object.DontDestroyOnLoad(camera);
			camera.AddComponent<Camera>();
			CC_Base pixelate = camera.AddComponent<CC_Base>();
			CC_Base palette = camera.AddComponent<CC_Base>();
			pixelate.enabled = false;
			palette.enabled = false;
			bool effectsInCutscene = true;
			// The flag starts true, so a false value proves the handler ran at the cutscene start
			// while both effects were off.
			EventManager.EventDelegate<CutsceneStartedEvent> onCutscene = e => effectsInCutscene = pixelate.enabled || palette.enabled;
			EventManager.Instance.Subscribe(onCutscene);
			try
			{
				// Waiting for the hall music to reach full volume means its fade-in is over before
				// the retro audio swap is checked.
				Scenes.StepUntil(() => Sounds.GetLoadedClip("hall_music").Volume == 1f);
				Assert.False(Playing("retro_hall_music"));

				// The toggle hotkey turns retro graphics on and saves it.
				EngineHost.PressKey(KeyCode.F8);
				EngineHost.Step(3);
				Assert.True(Setting<BooleanSetting>("Options.RetroGraphics").Value);
				Assert.Equal("True", PlayerPrefs.GetString("Options.RetroGraphics", ""));
				Assert.True(pixelate.enabled && palette.enabled);

				// Retro audio swaps the room's music for its retro variant; other clips stay.
				Setting<BooleanSetting>("Options.RetroAudio").Value = true;
				SettingsManager.Instance.Save();
				Scenes.StepUntil(() => Sounds.GetLoadedClip("hall_music").Volume == 0f && Sounds.GetLoadedClip("retro_hall_music").Volume == 1f);
				Assert.True(Sounds.GetLoadedClip("retro_hall_music").isPlaying);
				// hall_wind stays at 0.5, because the swap only replaces the room's music.
				Assert.Equal(0.5f, Sounds.GetLoadedClip("hall_wind").Volume);

				// The fade to black becomes the retro wipe; the cutscene plays its retro audio
				// with the effects off, and they come back after it.
				bool wiped = false;
				// Only events posted after this count are searched, so earlier cutscene or
				// scene-change events cannot satisfy the waits.
				int mark = Scenes.Events.Count;
				EventManager.Instance.Post(new QueueActionEvent(new List<GameAction>
				{
					new PlayCutScene { Name = Scenes.RetroCutscene, Transition = "FadeToBlackTransition" },
					new LoadScene { Name = "Room1", Transition = "FadeToBlackTransition" }
				}));
				// The |= keeps wiped true once a RetroWipeTransition has been seen, even if that
				// object is gone by the frame in which the cutscene event arrives.
				Scenes.StepUntil(() => (wiped |= Object.FindObjectOfType<RetroWipeTransition>() != null) && Scenes.Events.Skip(mark).Contains("CutsceneStarted"));
				Assert.False(effectsInCutscene);
				Assert.False(pixelate.enabled);
				// The cutscene loaded its retro music and never loaded the normal track.
				Assert.True(Sounds.isClipAlreadyLoaded("retro_cutscene_music"));
				Assert.False(Sounds.isClipAlreadyLoaded("cutscene_music"));
				// Room1's entry message follows the one of the new game, so it waits for the "more" key.
				Scenes.StepUntil(() => Scenes.Events.Skip(mark).Contains("SceneChangeComplete Room1") && Scenes.In("Room1")
					&& Object.FindObjectOfType<TextWindowController>().NormalizedState.ContinueMarkerVisible);
				// Space is the "more" key that dismisses the entry message; after that the command
				// handler can go idle.
				EngineHost.PressKey(KeyCode.Space);
				Scenes.StepUntil(Scenes.CommandHandlerIdle);
				Assert.True(wiped);
				Assert.True(pixelate.enabled && palette.enabled);

				// The hotkey turns them off again.
				EngineHost.PressKey(KeyCode.F8);
				EngineHost.Step(3);
				Assert.False(Setting<BooleanSetting>("Options.RetroGraphics").Value);
				Assert.False(pixelate.enabled || palette.enabled);
			}
			finally
			{
				EventManager.Instance.Unsubscribe(onCutscene);
				Object.Destroy(camera);
				RestoreSettings();
			}
		}

		[Fact]
		public void SceneAudioCrossFadesAndTheAudioActionsAndVolumeSettingsActOnTheClips()
		{
			Scenes.NewGame();
			ISoundClip hall = Sounds.GetLoadedClip("hall_music");
			ISoundClip wind = Sounds.GetLoadedClip("hall_wind");
			Scenes.StepUntil(() => hall.Volume == 1f && wind.Volume == 0.5f);
			// The music volume setting (0.25, stored before the start) scales the clips tagged music.
			Assert.Equal(0.25f, hall.Source.volume);
			Assert.False(Playing("retro_hall_music"));

			// The next room's audio fades in while the old one fades out.
			Scenes.Run(new LoadScene { Name = "Room2" });
			ISoundClip corridor = Sounds.GetLoadedClip("corridor_music");
			// The crossfade ends with the corridor music at 0.8 and both of the hall's clips at 0.
			Scenes.StepUntil(() => corridor.Volume == 0.8f && hall.Volume == 0f && wind.Volume == 0f);
			Assert.True(corridor.isPlaying);

			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.Pause));
			Assert.True(corridor.isPaused);
			Assert.False(corridor.isPlaying);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.Resume));
			Assert.True(corridor.isPlaying);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.Mute));
			Assert.True(corridor.Mute);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.UnMute));
			Assert.False(corridor.Mute);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.Stop));
			Assert.False(corridor.isPlaying);
			// Play with a volume of 0.6 restarts the stopped clip at that volume.
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.Play, true, 0.6f));
			Assert.True(corridor.isPlaying);
			Assert.Equal(0.6f, corridor.Volume);
			// Without a Volume, FadeOut goes to 0 and FadeIn to 1.
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.FadeOut, false, -1f, 0.5f) { DelayUntilComplete = true });
			Assert.Equal(0f, corridor.Volume);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.FadeIn, true, -1f, 0.5f) { DelayUntilComplete = true });
			Assert.Equal(1f, corridor.Volume);
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.FadeIn, true, 0.7f, 0.5f) { DelayUntilComplete = true });
			Assert.Equal(0.7f, corridor.Volume);
			// 0.7 × 0.25 = 0.175, compared to 5 decimal places.
			Assert.Equal(0.7f * 0.25f, corridor.Source.volume, 5);

			// The *All forms act on every clip with the tag.
			Scenes.Run(new UpdateAudio { Option = UpdateAudio.TrackOption.PauseAll, Tag = "music" });
			Assert.True(corridor.isPaused);
			Scenes.Run(new UpdateAudio { Option = UpdateAudio.TrackOption.ResumeAll, Tag = "music" });
			Assert.True(corridor.isPlaying);
			Scenes.Run(new UpdateAudio { Option = UpdateAudio.TrackOption.MuteAll, Tag = "music" });
			Assert.True(corridor.Mute);
			// The clip is unmuted before FadeOutAll, so the fade to 0 is checked on a clip that is
			// not muted.
			Scenes.Run(new UpdateAudio("corridor_music", UpdateAudio.TrackOption.UnMute));
			Scenes.Run(new UpdateAudio { Option = UpdateAudio.TrackOption.FadeOutAll, Tag = "music", Duration = 0.5f, DelayUntilComplete = true });
			Assert.Equal(0f, corridor.Volume);
			Scenes.Run(new UpdateAudio { Option = UpdateAudio.TrackOption.StopAll, Tag = "music" });
			Assert.False(corridor.isPlaying);

			// FadeSceneAudio scales the scene audio; OverrideSceneAudio replaces its music.
			Scenes.Run(new FadeSceneAudio { Volume = 0.5f, FadeDuration = 0.5f });
			// FadeSceneAudio fades over time, so the test keeps stepping until the corridor music
			// reaches 0.35.
			Scenes.StepUntil(() => corridor.Volume == 0.35f);
			OverrideSceneAudio overrideAudio = new OverrideSceneAudio();
			overrideAudio.Overrides.Add(new SceneAudio("hall_music", 0.9f));
			Scenes.Run(overrideAudio);
			hall = Sounds.GetLoadedClip("hall_music");
			// The 0.45 equals the override's 0.9 times the 0.5 set by FadeSceneAudio just before,
			// while the corridor music it replaces fades to 0.
			Scenes.StepUntil(() => hall.Volume == 0.45f && corridor.Volume == 0f);
			Assert.True(hall.isPlaying);
		}

		[Fact]
		public void AudioFadesEndAtTheirTargetSoALaterVolumeHolds()
		{
			// From 1 a fade to 0.4 lands a rounding step off 0.4; it still ends, so the volume set after it holds.
			Scenes.NewGame();
			Scenes.Run(new UpdateAudio("Test4", UpdateAudio.TrackOption.Play, true));
			ISoundClip clip = Sounds.GetLoadedClip("Test4");
			Assert.Equal(1f, clip.Volume);
			Scenes.Run(new UpdateAudio("Test4", UpdateAudio.TrackOption.FadeOut, false, 0.4f, 0.5f) { DelayUntilComplete = true });
			// Ten frames let the fade finish; the Play with 0.9 that follows must then hold and
			// not be overwritten by the ended fade.
			EngineHost.Step(10);
			Scenes.Run(new UpdateAudio("Test4", UpdateAudio.TrackOption.Play, true, 0.9f));
			EngineHost.Step(3);
			Assert.Equal(0.9f, clip.Volume);

			// The same for a fade of the volume modifier, which the music slider starts.
			Assert.Equal(1f, clip.VolumeModifier);
			// Forty frames give the modifier fade time to end, and setting the modifier to 1
			// afterwards must hold for the same reason.
			Sounds.AddClipState("Test4", new FadeVolumeModifierState(0.4f, 0.5f));
			EngineHost.Step(40);
			clip.VolumeModifier = 1f;
			EngineHost.Step(3);
			Assert.Equal(1f, clip.VolumeModifier);
			// Stopping Test4 keeps it from playing on into later tests in the shared game.
			Scenes.Run(new UpdateAudio("Test4", UpdateAudio.TrackOption.Stop));
		}

		[Fact]
		public void FadingAnUnknownClipOrStoppingOneNeverLoadedDoesNothing()
		{
			Scenes.NewGame();
			// The log count is saved here, so only lines written by the calls below are searched
			// for Error or Exception.
			int log = EngineHost.Log.Count;
			Scenes.Run(new UpdateAudio("no_such_sound", UpdateAudio.TrackOption.FadeIn, true, 0.5f, 0.5f));
			Sounds.FadeClip("no_such_sound", 0.2f, 0.8f, 0.5f);
			// Stop is called on each available clip that is not loaded, and none of these calls
			// may log an error.
			foreach (ISoundClip clip in Sounds.GetAvailableClips(SoundManager.SearchCriteria.All).Where(c => !c.isLoaded))
			{
				clip.Stop();
			}
			Assert.DoesNotContain(EngineHost.Log.Skip(log), l => l.StartsWith("Error") || l.StartsWith("Exception"));
		}

		[Fact]
		public void AResetStringSettingTakesItsDefault()
		{
			StringSetting name = new StringSetting { ID = "Tests.PlayerName", Default = "Default", Value = "Edited" };
			// Saving "Edited" first means the final stored value can only come from Reset, which
			// sets Value back to Default ("Default").
			name.Save();
			name.Reset();
			name.Save();
			Assert.Equal("Default", PlayerPrefs.GetString("Tests.PlayerName", ""));
			// The key is deleted so the shared preferences keep no value from this test.
			PlayerPrefs.DeleteKey("Tests.PlayerName");
		}
	}
}
