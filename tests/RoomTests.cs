/*
 * These tests follow the game from the intro and the new-game dialog into the first room, through
 * doors, cutscenes and scene changes. They check the result in the save data, the managers and
 * Scenes.Events, the recorded list of event names. Scenes.NewGame and Scenes.ToMainMenu bring the
 * shared game to a known start. BackInRoom1 and PlayCutscene wait through the multi-step room
 * changes. The mod-folder test uses the fixture's DataPath and removes its files in finally, so
 * later tests read the plain Resources again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using WELRENIX.TransitionSystem;
using Xunit;
using Action = WELRENIX.GameData.Serializables.Action;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	/// <summary>New game, tutorial, cutscenes, entering rooms and moving between them.</summary>
	[Collection("Game")]
	public class RoomTests
	{
		/// <summary>
		/// Kept for DataPath, the folder whose Resources and Data subfolders the mod test reads and
		/// writes.
		/// </summary>
		private readonly BootedGame m_game;

		public RoomTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void TheIntroPlaysToItsEndThenTheMainMenuOpens()
		{
			Scenes.ToMainMenu();

			// What other tests may have posted meanwhile repeats these events but not their order.
			Assert.Equal(new[] { "CutsceneStarted", "SceneChangeComplete CinematicLogoIntro", "CutsceneCompleted", "ActionCompleted" },
				Scenes.Events.TakeWhile(e => e != "SceneChangeComplete MainMenu").Distinct());
			Assert.Contains("SceneChangeComplete MainMenu", Scenes.Events);
			Assert.NotNull(Object.FindObjectOfType<DialogController>());
		}

		[Fact]
		public void ACutsceneInARoomIsSkippedThroughItsDialogOrAtOnceWithQuickSkip()
		{
			Scenes.NewGame();

			// A key during the cutscene opens the skip dialog; its Skip button ends the cutscene.
			PlayCutscene(Scenes.RoomCutscene);
			// The count is taken before the key so Skip(events) shows only what follows; the key
			// and the dialog add no events.
			int events = Scenes.Events.Count;
			EngineHost.PressKey(KeyCode.Space);
			Scenes.StepUntil(() => Object.FindObjectOfType<SkipCutsceneDialog>() != null, 10);
			Assert.Equal(events, Scenes.Events.Count);
			EngineHost.Click(Object.FindObjectOfType<SkipCutsceneDialog>().SkipButton.gameObject);
			EngineHost.Step(2);
			// Two steps after Skip give exactly CutsceneCompleted then ActionCompleted.
			Assert.Equal(new[] { "CutsceneCompleted", "ActionCompleted" }, Scenes.Events.Skip(events));
			// The queued LoadScene then brings the game back to Room1.
			BackInRoom1();
			Assert.Null(Object.FindObjectOfType<SkipCutsceneDialog>());

			// With AllowQuickSkip a key ends it without the dialog.
			PlayCutscene(Scenes.QuickSkipCutscene);
			events = Scenes.Events.Count;
			EngineHost.PressKey(KeyCode.Space);
			// Three steps are enough for the quick skip to end the cutscene on its own.
			EngineHost.Step(3);
			Assert.Null(Object.FindObjectOfType<SkipCutsceneDialog>());
			Assert.Equal(new[] { "CutsceneCompleted", "ActionCompleted" }, Scenes.Events.Skip(events));
			BackInRoom1();
		}

		[Fact]
		public void TheNewGameDialogStartsTheChosenDifficultyInTheFirstRoom()
		{
			Scenes.ToMainMenu();
			List<string> started = new List<string>();
			// Each start is recorded as its difficulty and tutorial flag, such as "Easy False".
			EventManager.EventDelegate<NewGameStarting> onStarting = e => started.Add(e.Difficulty + " " + e.TutorialActive);
			EventManager.Instance.Subscribe(onStarting);
			try
			{
				// Cancel closes the dialog and starts nothing.
				NewGameDialog dialog = OpenNewGameDialog();
				EngineHost.Click(dialog.CancelButton.gameObject);
				Scenes.StepUntil(() => Object.FindObjectOfType<NewGameDialog>() == null);
				Assert.Empty(started);

				dialog = OpenNewGameDialog();
				Assert.True(dialog.MedCheckbox.IsChecked);
				Assert.False(dialog.EasyCheckbox.IsChecked);
				// The dialog opens with Medium checked and OK enabled, so a plain OK would start a
				// game.
				Assert.Equal(WelrenixButton.ButtonMode.Enabled, dialog.OkButton.Mode);
				EngineHost.Click(dialog.TutorialCheckbox.gameObject);
				EngineHost.Click(dialog.EasyCheckbox.gameObject);
				// The difficulty checkboxes are exclusive: checking Easy unchecks Medium.
				Assert.False(dialog.MedCheckbox.IsChecked);
				EngineHost.Click(dialog.OkButton.gameObject);
				// The event is raised during the OK click, and the tutorial flag comes out false
				// after the click on its checkbox.
				Assert.Equal(new[] { "Easy False" }, started);
			}
			finally
			{
				// The handler is removed even when an assertion fails, so it cannot record starts
				// in later tests.
				EventManager.Instance.Unsubscribe(onStarting);
			}
			Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());

			Assert.Equal("Easy", SaveSystem.Instance.Data.Difficulty);
			Assert.Equal("false", SaveSystem.Instance.GetGlobalState("SG_tutorial_active").Value);
			Assert.Equal("Entrance Hall", SceneManager.Instance.GetScene("Room1").Name);
			Assert.NotNull(ItemManager.Instance.GetItem("door"));
			Assert.NotNull(ScriptFunctionManager.Instance.GetFunction("WELRENIX_NewGameStarted"));
			// The first hint of the started game comes from the Easy data.
			Assert.Equal("Doors lead somewhere.", HintManager.Instance.GetHint());
			Assert.NotNull(GameObject.Find("UI Root (2D)").GetComponent<MainUIController>());
		}

		[Fact]
		public void TheTutorialMessageStartsTheTutorialData()
		{
			Scenes.ToMainMenu();
			// The ShowTutorial message starts the game with the Tutorial data, whose Room1 has a
			// different name.
			GuiManager.Instance.Post(GuiMessages.ShowTutorial);
			Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());

			Assert.Equal("Tutorial", SaveSystem.Instance.Data.Difficulty);
			Assert.Equal("true", SaveSystem.Instance.GetGlobalState("SG_tutorial_active").Value);
			Assert.Equal("Training Hall", SceneManager.Instance.GetScene("Room1").Name);
		}

		[Fact]
		public void EnteringARoomAppliesItsStateAndRunsItsEnterActions()
		{
			Scenes.NewGame();

			WelrenixScene room = Object.FindObjectOfType<WelrenixScene>();
			Assert.Equal("default", room.CurrentState.ID);
			Assert.Equal("Room1", SaveSystem.Instance.Data.CurrentSceneID);
			// Room1's default state sets the lighting level to 2.
			Assert.Equal(2, LightingManager.Instance.RoomLightingLevel);
			// The state's audio plays through the scene audio: the hall music, not its retro variant.
			Assert.True(SoundManager.Instance.GetLoadedClip("hall_music").isPlaying);
			Assert.False(SoundManager.Instance.GetLoadedClip("retro_hall_music").isPlaying);
			// The enter actions count visits, so the first entry leaves "1".
			Assert.Equal("1", SaveSystem.Instance.GetGlobalState("room1_visits").Value);
			// Room1 has no Back actions: the back button stays off.
			Assert.Equal(0f, Object.FindObjectOfType<NguiBackButton>().BackgroundImage.alpha);
			Assert.Equal("SceneChangeComplete Room1", Scenes.Events.Last(e => e.StartsWith("SceneChange")));
		}

		[Fact]
		public void ADoorLeadsToTheNextRoomAndTheBackButtonReturns()
		{
			Scenes.NewGame();
			// Room2 is not shown on the map until it has been visited.
			Assert.False(MapManager.Instance.MapObjectVisible("Room2"));

			// Go, then the door: its Go interaction loads Room2 through the fade to black.
			EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Go, true));
			EngineHost.Step();
			EngineHost.Click(Scenes.Graphic("door_1"));
			Scenes.StepUntil(() => Object.FindObjectOfType<FadeToBlackTransition>() != null, 10);
			// A second change while this one loads is ignored.
			SceneManager.Instance.ChangeScene("Room1");
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());

			Assert.Equal("true", SaveSystem.Instance.GetGlobalState("left_hall").Value);
			Assert.Equal("1", SaveSystem.Instance.GetGlobalState("room2_visits").Value);
			// Room2's state lowers the lighting level to 1.
			Assert.Equal(1, LightingManager.Instance.RoomLightingLevel);
			Assert.True(MapManager.Instance.MapObjectVisible("Room2"));

			// Room2's Back actions enable the back button; its click returns to Room1.
			NguiBackButton back = Object.FindObjectOfType<NguiBackButton>();
			Assert.Equal(1f, back.BackgroundImage.alpha);
			// Lines logged before are counted so only errors from the way back are checked.
			int log = EngineHost.Log.Count;
			EngineHost.Click(back.gameObject);
			Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());
			// Returning counts a second visit to Room1.
			Assert.Equal("2", SaveSystem.Instance.GetGlobalState("room1_visits").Value);
			// The Back actions run on the back button's own item, which the data holds.
			Assert.DoesNotContain(EngineHost.Log.Skip(log), l => l.StartsWith("Error"));
		}

		[Fact]
		public void RetroGraphicsSwitchTheDoorToTheRetroWipe()
		{
			Scenes.NewGame();
			BooleanSetting retro = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics");
			// The setting is shared by the whole run, so finally always turns it back off.
			retro.Value = true;
			try
			{
				EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Go, true));
				EngineHost.Step();
				EngineHost.Click(Scenes.Graphic("door_1"));
				Scenes.StepUntil(() => Object.FindObjectOfType<RetroWipeTransition>() != null, 10);
				// With retro graphics the door uses only the retro wipe, with no fade to black.
				Assert.Null(Object.FindObjectOfType<FadeToBlackTransition>());
				Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			}
			finally
			{
				retro.Value = false;
			}
		}

		[Fact]
		public void TheDataFolderOverridesTheResourcesAlsoWhenASaveIsLoaded()
		{
			string mod = Path.Combine(m_game.DataPath, "Data", "Easy");
			Directory.CreateDirectory(mod);
			// The mod room file is the Easy resource with one name replaced, so every other room
			// field stays valid.
			string rooms = File.ReadAllText(Path.Combine(m_game.DataPath, "Resources", "Easy", "RoomCollection.xml"));
			File.WriteAllText(Path.Combine(mod, "RoomCollection.xml"), rooms.Replace("Entrance Hall", "Modded Hall"));
			File.WriteAllText(Path.Combine(mod, "GlobalStates.xml"), "<GlobalStateContainer><GlobalState id=\"modded\"><Value>yes</Value></GlobalState></GlobalStateContainer>");
			// This XML is never closed, so reading it fails.
			File.WriteAllText(Path.Combine(mod, "ItemCollection.xml"), "<ItemContainer><Items>");
			try
			{
				Scenes.NewGame();
				Assert.Equal("Modded Hall", SceneManager.Instance.GetScene("Room1").Name);
				Assert.Equal("yes", SaveSystem.Instance.GetGlobalState("modded").Value);
				// The broken item file falls back to Resources.
				Assert.NotNull(ItemManager.Instance.GetItem("door"));

				// Loading a save reads the difficulty's mod files too.
				SaveSystem.Instance.GetGlobalState("modded").Value = "changed";
				GameSave save = new GameSave { ID = "ModTest", Player = "Default", Location = "Hall", Difficulty = "Easy", TotalPlayTime = SaveSystem.Instance.Data.TotalPlayTime };
				// The file name comes from the save's own ToString, and GetSaveFile finds it again
				// by ID.
				save.Info = new FileData { FileName = save.ToString(), Extension = ".welrenix", Directory = SaveManager.Instance.SavePath };
				SaveSystem.Instance.Save(save);
				SaveSystem.Instance.GetGlobalState("modded").Value = "unsaved";
				SaveSystem.Instance.Load(SaveManager.Instance.GetSaveFile("ModTest"));
				Assert.Equal("changed", SaveSystem.Instance.GetGlobalState("modded").Value);
				// The save file is deleted so other tests do not list it.
				SaveManager.Instance.DeleteSave(save);
			}
			finally
			{
				// The whole Data/Easy folder is removed so later tests read only Resources.
				Directory.Delete(Path.Combine(m_game.DataPath, "Data", "Easy"), true);
			}
		}

		[Fact]
		public void ChangesWithoutATransitionEndSoLaterChangesRunAndScenesAreFoundByNumber()
		{
			Scenes.NewGame();
			// Scene numbers and names lead to the same scene object; a number with no scene gives
			// null.
			Assert.Same(SceneManager.Instance.GetScene("Room2"), SceneManager.Instance.GetScene(2));
			Assert.Null(SceneManager.Instance.GetScene(999));

			// By name and by index, without a transition; then with one, which runs only once they ended.
			int room1 = Application.loadedLevel;
			SceneManager.Instance.ChangeScene("Room2", UILoadOption.Default);
			Scenes.StepUntil(() => Scenes.In("Room2"), 200);
			// This change runs only because the change to Room2 without a transition has ended.
			SceneManager.Instance.ChangeScene(room1, UILoadOption.Default);
			BackInRoom1();
			// A change with the default transition then still runs, once both changes without one
			// have ended.
			SceneManager.Instance.ChangeScene("Room2");
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
		}

		/// <summary>Waits for Room1 and its enter actions, pressing the "more" key while their message waits for it.</summary>
		private static void BackInRoom1()
		{
			Scenes.StepUntil(() =>
			{
				// The room's enter actions may wait on a message for the "more" key, so Space is
				// pressed on each step until they finish.
				if (Scenes.In("Room1") && !Scenes.CommandHandlerIdle())
				{
					EngineHost.PressKey(KeyCode.Space);
				}
				return Scenes.In("Room1") && Scenes.CommandHandlerIdle();
			});
		}

		/// <summary>Queues a PlayCutScene and the way back to Room1, as an interaction would, and waits for the cutscene.</summary>
		private static void PlayCutscene(string name)
		{
			// The actions are queued as an interaction would queue them: the cutscene, then a
			// LoadScene back to Room1 that runs once the cutscene ends or is skipped.
			EventManager.Instance.Post(new QueueActionEvent(new List<Action> { new PlayCutScene(name), new LoadScene("Room1") }, "Room1"));
			// The cutscene is its own scene, so its name is what Scenes.In waits for.
			Scenes.StepUntil(() => Scenes.In(name));
		}

		private static NewGameDialog OpenNewGameDialog()
		{
			GuiManager.Instance.Post(GuiMessages.ShowNewGameDialog);
			// The dialog exists only after a step, and the caller gets null if it has not been
			// created yet.
			EngineHost.Step();
			return Object.FindObjectOfType<NewGameDialog>();
		}
	}
}
