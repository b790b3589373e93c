/*
 * Drives a booted game through its save and load paths the way a player would: the save window,
 * the quicksave key, the autosave action, deletion, and direct SaveSystem calls. Each test starts
 * a new game and empties the save folder. It then opens windows by posting GUI messages, clicks
 * slots and dialog buttons through EngineHost, and steps frames until the expected object appears.
 * Results are checked against the files in SaveManager's save path, the deserialized PersistedData
 * and the live SaveSystem state. All tests share one running game through the Game collection, so
 * handlers added during a test are removed in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Serialization;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Save;
using Xunit;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	[Collection("Game")]
	public class SaveTests
	{
		/// <summary>
		/// Kept only so the shared fixture is injected; the tests reach the game through its
		/// singletons instead.
		/// </summary>
		private readonly BootedGame m_game;

		public SaveTests(BootedGame game)
		{
			m_game = game;
		}

		#region Jobs

		[Fact]
		public void SaveWritesTheGameItsVersionAndThumbnailThenAsksBeforeOverwriting()
		{
			// Emptying the folder first lets the Single() calls below mean "exactly the save this
			// test made".
			StartWithoutSaves("Easy");
			Assert.StartsWith(m_game.Folder, SaveManager.Instance.SavePath);

			// With no saves on disk, the save window shows only its empty slot.
			SGLoadSaveWindow window = OpenWindow(GuiMessages.ShowSaveDialog);
			Assert.Equal(new[] { "EMPTY SLOT" }, Titles(window));
			EngineHost.Click(Slots(window)[0].gameObject);
			EngineHost.Click(window.AcceptButton.gameObject);

			// The SAVED dialog; its OK closes the window too.
			MessageDialog saved = Dialog("SAVED");
			Assert.Equal("Your game was saved.", saved.Message.Text);
			// The "*.welrenix" filter leaves out the thumbnail PNG written beside the save, so
			// exactly one file must match.
			string file = Directory.GetFiles(SaveManager.Instance.SavePath, "*.welrenix").Single();
			Assert.Matches(@"^Save Slot 1 - Default Entrance\.Hall \d+\.\d+\.\d+ - Easy - 0\.welrenix$", Path.GetFileName(file));
			PersistedData data = UnitySerializer.DeserializeFromFilePath<PersistedData>(file);
			Assert.Equal("Room1", data.CurrentSceneID);
			Assert.Equal("closed", data.ItemData["door_1"].StateID);
			Assert.Equal("1", data.GlobalStateData["WELRENIX_version_major"].Value);
			Assert.Equal("0", data.GlobalStateData["WELRENIX_version_minor"].Value);
			Assert.Equal("0", data.GlobalStateData["WELRENIX_version_changelist"].Value);
			Assert.Equal("1", data.GlobalStateData["WELRENIX_version_major_first_save"].Value);
			// The thumbnail is named after the slot's ID, not after the full save file name.
			AssertThumbnail("Save Slot 1");
			EngineHost.Click(saved.Button3Object.gameObject);
			// Clicking OK on SAVED also closes the window, and reopening too early would find the
			// old one.
			Scenes.StepUntil(() => UnityEngine.Object.FindObjectOfType<SGLoadSaveWindow>() == null);

			// The save is listed after the empty slot; saving over it asks first, then keeps its ID.
			window = OpenWindow(GuiMessages.ShowSaveDialog);
			// Titles are read in the grid's ordinal name order, so the empty slot stays first and
			// the new save comes second.
			Assert.Equal(new[] { "EMPTY SLOT", "Entrance Hall" }, Titles(window));
			EngineHost.Click(Slots(window)[1].gameObject);
			EngineHost.Click(window.AcceptButton.gameObject);
			MessageDialog confirm = Dialog("SAVE GAME");
			// Button2 confirms the overwrite. Afterwards there is still a single file whose name
			// starts with the same slot ID, so overwriting replaced the file rather than adding
			// one.
			EngineHost.Click(confirm.Button2Object.gameObject);
			Dialog("SAVED");
			Assert.StartsWith("Save Slot 1 - ", Path.GetFileName(Directory.GetFiles(SaveManager.Instance.SavePath, "*.welrenix").Single()));
		}

		[Fact]
		public void LoadListsAutosaveAndQuicksaveFirstAsksWhenDirtyAndPutsThePlayerInTheSavedRoom()
		{
			StartWithoutSaves("Medium");
			SaveThroughWindow();
			EngineHost.PressKey(KeyCode.F5);
			Queue(new AutoSave());
			// Three files are expected: the save made through the window, the F5 quicksave and the
			// queued AutoSave.
			Scenes.StepUntil(() => Directory.GetFiles(SaveManager.Instance.SavePath, "*.welrenix").Length == 3);

			// In a new game, through the door: the door's Go, queued as a player's command, costs a
			// turn, and the hall was left.
			Scenes.NewGame("Easy");
			EventManager.Instance.Post(new QueueActionEvent(new List<WELRENIX.GameData.Serializables.Action> { new LoadScene("Room2") }, new InteractionData("door_1", null, CommandType.Go, 1)));
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			Assert.True(SaveSystem.Instance.IsSaveDirty);
			Assert.Equal("true", SaveSystem.Instance.GetGlobalState("left_hall").Value);

			List<string> difficulties = new List<string>();
			// Records every SaveSystemInitialized raised during the load, to show that loading
			// initializes once and with the save's difficulty.
			EventManager.EventDelegate<SaveSystemInitialized> onInitialized = e => difficulties.Add(e.Difficulty);
			EventManager.Instance.Subscribe(onInitialized);
			try
			{
				SGLoadSaveWindow window = OpenWindow(GuiMessages.ShowLoadDialog);
				// The load window lists the autosave and the quicksave ahead of manual saves.
				// Index 2 below is therefore the save made through the window.
				Assert.Equal(new[] { "Autosave: Entrance Hall", "QuickSave: Entrance Hall", "Entrance Hall" }, Titles(window));
				EngineHost.DoubleClick(Slots(window)[2].gameObject);
				// The LOAD GAME confirmation appears because the new game is dirty; Button2
				// accepts losing that progress.
				EngineHost.Click(Dialog("LOAD GAME").Button2Object.gameObject);
				Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());
			}
			finally
			{
				EventManager.Instance.Unsubscribe(onInitialized);
			}

			// Only "Medium" appears, not the running game's "Easy". So the state comes from the
			// save file, which was written before the turn was spent and before left_hall was set.
			Assert.Equal(new[] { "Medium" }, difficulties);
			Assert.Equal("Medium", SaveSystem.Instance.Data.Difficulty);
			Assert.Equal("Room1", SceneManager.Instance.CurrentScene.ID);
			Assert.Equal(0, SaveSystem.Instance.NumTurns);
			Assert.False(SaveSystem.Instance.IsSaveDirty);
			Assert.Equal("false", SaveSystem.Instance.GetGlobalState("left_hall").Value);
			Assert.Equal("1", SaveSystem.Instance.GetGlobalState("save_games_loaded").Value);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainUIController>());
		}

		[Fact]
		public void QuicksaveKeySavesInARoomButNotWhileADialogIsOpenOrActionsRun()
		{
			StartWithoutSaves("Easy");
			List<string> shown = new List<string>();
			Callback<string, bool> onText = (text, clear) => shown.Add(text);
			// Captures the item-text messages, which is where the quicksave's confirmation is
			// shown.
			GuiManager.Instance.AddHandler(GuiMessages.ShowItemText, onText);
			try
			{
				DialogController.Instance.ShowMessageDialog("T", "M", "ok");
				Scenes.StepUntil(() => UnityEngine.Object.FindObjectOfType<MessageDialog>() != null);
				// Extra frames around the key press give the input handler a chance to act. The
				// dialog still being the one closed below shows that F5 did nothing.
				EngineHost.Step();
				EngineHost.PressKey(KeyCode.F5);
				EngineHost.Step(2);
				EngineHost.Click(Dialog("T").Button3Object.gameObject);
				Scenes.StepUntil(() => UnityEngine.Object.FindObjectOfType<MessageDialog>() == null);
				EngineHost.Step();

				// The one-second delay keeps the action queue busy while F5 is pressed, so this
				// tests the "actions running" case.
				Queue(new GlobalStateSet { Name = "left_hall", Value = "false", Delay = 1f });
				EngineHost.Step();
				EngineHost.PressKey(KeyCode.F5);
				Scenes.StepUntil(Scenes.CommandHandlerIdle);
				// Neither blocked press wrote a file or showed text. Only the press below, in an
				// idle room, may save.
				Assert.Empty(Directory.GetFiles(SaveManager.Instance.SavePath));
				Assert.Empty(shown);

				EngineHost.PressKey(KeyCode.F5);
				EngineHost.Step(2);
			}
			finally
			{
				GuiManager.Instance.RemoveHandler(GuiMessages.ShowItemText, onText);
			}

			Assert.Matches(@"^Quicksave - Default Entrance\.Hall .* - Easy - 0\.welrenix$", Path.GetFileName(Directory.GetFiles(SaveManager.Instance.SavePath, "*.welrenix").Single()));
			AssertThumbnail("Quicksave");
			// Exactly one confirmation line, so the two blocked presses produced no messages
			// either.
			Assert.Equal(new[] { "Your game was saved." }, shown);
		}

		[Fact]
		public void AutoSaveActionSavesWhenTheQueueCompletes()
		{
			StartWithoutSaves("Easy");
			// AutoSave waits until its queue finishes; with a 0.5 s delay, five frames are not
			// enough.
			Queue(new AutoSave { Delay = 0.5f });
			EngineHost.Step(5);
			Assert.Empty(Directory.GetFiles(SaveManager.Instance.SavePath));

			Scenes.StepUntil(Scenes.CommandHandlerIdle);
			// One more frame after the handler goes idle is needed before the file is on disk.
			EngineHost.Step();
			Assert.StartsWith("Autosave - Default Entrance.Hall ", Path.GetFileName(Directory.GetFiles(SaveManager.Instance.SavePath, "*.welrenix").Single()));
			AssertThumbnail("Autosave");
		}

		[Fact]
		public void DeleteAsksThenRemovesTheSaveItsThumbnailAndItsSlot()
		{
			StartWithoutSaves("Easy");
			SaveThroughWindow();
			SGLoadSaveWindow window = OpenWindow(GuiMessages.ShowLoadDialog);
			SaveSlot slot = Slots(window).Single();
			Assert.True(slot.DeleteButton.gameObject.activeSelf);

			EngineHost.Click(slot.DeleteButton.gameObject);
			MessageDialog ask = Dialog("DELETE GAME");
			// Two files, the save and its thumbnail, still exist while the confirmation is open,
			// so nothing is deleted before Button2.
			Assert.Equal(2, Directory.GetFiles(SaveManager.Instance.SavePath).Length);
			EngineHost.Click(ask.Button2Object.gameObject);
			Dialog("DELETED");

			Assert.Empty(Directory.GetFiles(SaveManager.Instance.SavePath));
			// The slot is removed a frame after the files, so Slots is read only after a step.
			EngineHost.Step();
			Assert.Empty(Slots(window));
		}

		[Fact]
		public void DeletingTheSelectedSaveLeavesNothingToAccept()
		{
			StartWithoutSaves("Easy");
			SaveThroughWindow();
			SGLoadSaveWindow window = OpenWindow(GuiMessages.ShowLoadDialog);
			SaveSlot slot = Slots(window).Single();
			EngineHost.Click(slot.gameObject);
			// Selecting a slot enables Accept; deleting that slot must disable it again, or Accept
			// would point at a missing save.
			Assert.Equal(WELRENIX.GUI.Objects.WelrenixButton.ButtonMode.Enabled, window.AcceptButton.Mode);

			EngineHost.Click(slot.DeleteButton.gameObject);
			EngineHost.Click(Dialog("DELETE GAME").Button2Object.gameObject);
			Dialog("DELETED");
			Assert.Equal(WELRENIX.GUI.Objects.WelrenixButton.ButtonMode.Disabled, window.AcceptButton.Mode);
		}

		#endregion

		#region Rules

		[Fact]
		public void ASaveLoadsBackFieldByField()
		{
			StartWithoutSaves("Easy");
			// Fields are set directly on the live data rather than through gameplay, so every
			// field written can be compared after the round trip.
			PersistedData data = SaveSystem.Instance.Data;
			data.ItemData["door_1"].StateID = "open";
			data.ItemData["door_1"].Alpha = 0.5f;
			data.ItemData["door_1"].UseCount = 3;
			data.ItemData["door_1"].Clickable = false;
			data.GlobalStateData["left_hall"].Value = "true";
			data.SavedSceneData["Room2"].StateID = "dark";
			data.InventoryItems.Add(new InventoryItem("door_1", "default"));
			data.TurnCounters.Add(new TurnCounter("save_counter", 4, true, "door_1", false, "save_update", "save_expire"));
			data.NumTurns = 7;
			data.TotalPlayTime = new PlayTime(1, 2, 3);
			data.QuickSlotIDs = new List<string> { "door_1", "" };
			data.QuickSlotStates = new List<string> { "open", "" };
			data.MapObjects.Add("map_hall");
			data.MapPanels.Add("map_panel_1");
			// Copies of the map lists as they were saved; the asserts compare against these
			// copies, not against data's own lists.
			List<string> mapObjects = new List<string>(data.MapObjects), mapPanels = new List<string>(data.MapPanels);
			data.ActiveTorchID = "door_1";
			GameSave save = new GameSave { ID = "Save Slot 9", Player = "Default", Location = "Entrance Hall", Difficulty = "Easy", TotalPlayTime = data.TotalPlayTime, Turns = 7 };
			// The file name is the GameSave's own string form, the same name GetSaveFile later
			// looks up by the ID "Save Slot 9".
			save.Info = new FileData { FileName = save.ToString(), Extension = ".welrenix", Directory = SaveManager.Instance.SavePath };
			SaveSystem.Instance.Save(save);

			// Posted immediately, so the unloading listeners finish before Load replaces the data.
			EventManager.Instance.PostImmediately(new GameUnloading());
			SaveSystem.Instance.Load(SaveManager.Instance.GetSaveFile("Save Slot 9"));
			PersistedData loaded = SaveSystem.Instance.Data;

			// Load builds a new PersistedData; a passing test cannot be reading back the object it
			// wrote.
			Assert.NotSame(data, loaded);
			ItemInstance door = loaded.ItemData["door_1"];
			Assert.Equal(("door", "open", 0.5f, 3, (bool?)false), (door.StaticID, door.StateID, door.Alpha, door.UseCount, door.Clickable));
			Assert.Equal("true", loaded.GlobalStateData["left_hall"].Value);
			Assert.Equal("1", loaded.GlobalStateData["WELRENIX_version_major"].Value);
			Assert.Equal("dark", loaded.SavedSceneData["Room2"].StateID);
			Assert.Equal("default", loaded.SavedSceneData["Room1"].StateID);
			InventoryItem item = loaded.InventoryItems.Single();
			Assert.Equal(("door_1", "default", false), (item.UniqueID, item.Category, item.Equipped));
			TurnCounter counter = loaded.TurnCounters.Single(c => c.ID == "save_counter");
			// The saved counter started at 4 and still has all 4 turns, and it comes back marked
			// New.
			Assert.Equal((4, 4, true, "door_1", false, "save_update", "save_expire", true),
				(counter.Count, counter.StartCount, counter.Repeating, counter.CallerID, counter.LinkedToUseCount, counter.UpdateFunctionID, counter.ExpireFunctionID, counter.New));
			Assert.Equal(7, loaded.NumTurns);
			// PlayTime(1, 2, 3) prints as "1.2.3"; the check near the end waits for it to reach
			// "1.2.4".
			Assert.Equal("1.2.3", loaded.TotalPlayTime.ToString());
			Assert.Equal(new[] { "door_1", "" }, loaded.QuickSlotIDs);
			Assert.Equal(new[] { "open", "" }, loaded.QuickSlotStates);
			Assert.Equal(mapObjects, loaded.MapObjects);
			Assert.Equal(mapPanels, loaded.MapPanels);
			Assert.Equal(("Room1", "door_1", "Easy"), (loaded.CurrentSceneID, loaded.ActiveTorchID, loaded.Difficulty));

			// The GameLoaded listeners: the command handler runs WELRENIX_GameLoaded, the game time goes on.
			Scenes.StepUntil(() => loaded.GlobalStateData["save_games_loaded"].Value == "1", 10);
			Scenes.StepUntil(Scenes.CommandHandlerIdle);
			Scenes.StepUntil(() => loaded.TotalPlayTime.ToString() == "1.2.4", 90);
		}

		[Fact]
		public void ASaveOfADifficultyWithoutItsDataFilesDoesNotLoad()
		{
			StartWithoutSaves("Easy");
			PersistedData data = SaveSystem.Instance.Data;
			GameSave save = new GameSave { ID = "Save Slot 8", Player = "Default", Location = "Entrance Hall", Difficulty = "Missing", TotalPlayTime = data.TotalPlayTime, Turns = 0 };
			save.Info = new FileData { FileName = save.ToString(), Extension = ".welrenix", Directory = SaveManager.Instance.SavePath };
			// The difficulty is changed only for the write; finally restores "Easy" even if Save
			// throws, so later tests share a game that still has its data files.
			data.Difficulty = "Missing";
			try
			{
				SaveSystem.Instance.Save(save);
			}
			finally
			{
				data.Difficulty = "Easy";
			}
			WELRENIX.ThirdPartyInterfaces.ISaveAdapter adapter = WELRENIX.Main.GameController.Instance.GetObject<WELRENIX.ThirdPartyInterfaces.ISaveAdapter>();
			// The adapter returns null for a save whose difficulty has no data files, rather than
			// a loaded game.
			Assert.Null(adapter.LoadGame(SaveManager.Instance.GetSaveFile("Save Slot 8")));
		}

		[Fact]
		public void OutsideAGameARoomGetsNoSceneData()
		{
			Scenes.ToMainMenu();
			// At the main menu there is no game data, so the lookup yields null for a room that
			// exists in a game.
			Assert.Null(SaveSystem.Instance.GetSavedSceneData("Room1"));
		}

		#endregion

		#region Helpers

		/// <summary>A fresh game of that difficulty and an empty save folder.</summary>
		private static void StartWithoutSaves(string difficulty)
		{
			Scenes.NewGame(difficulty);
			// Every file goes, thumbnails included, so the counts by extension and the Empty
			// checks start from zero.
			foreach (string file in Directory.GetFiles(SaveManager.Instance.SavePath))
			{
				File.Delete(file);
			}
		}

		private static SGLoadSaveWindow OpenWindow(string message)
		{
			// The window appears a frame after the message is posted. FindObjectOfType returns
			// null if it did not open.
			GuiManager.Instance.Post(message);
			EngineHost.Step();
			return UnityEngine.Object.FindObjectOfType<SGLoadSaveWindow>();
		}

		/// <summary>The window's slots in the order its sorted grid shows them.</summary>
		private static List<SaveSlot> Slots(SGLoadSaveWindow window)
		{
			// Ordinal ordering by GameObject name reproduces the grid's sort, so indexes match
			// what the player sees.
			return window.SlotGrid.GetComponentsInChildren<SaveSlot>().OrderBy(s => s.name, StringComparer.Ordinal).ToList();
		}

		private static string[] Titles(SGLoadSaveWindow window)
		{
			return Slots(window).Select(s => s.TitleLabel.Text).ToArray();
		}

		/// <summary>The open message box with that title.</summary>
		private static MessageDialog Dialog(string title)
		{
			// Waits at most 10 frames. Single throws if two open dialogs share the title, which
			// keeps the clicks below unambiguous.
			Scenes.StepUntil(() => UnityEngine.Object.FindObjectsOfType<MessageDialog>().Any(d => d.Title.Text == title), 10);
			MessageDialog dialog = UnityEngine.Object.FindObjectsOfType<MessageDialog>().Single(d => d.Title.Text == title);
			// One more frame passes before the dialog is handed back for clicking.
			EngineHost.Step();
			return dialog;
		}

		/// <summary>Saves into the empty slot of the save window and closes its SAVED dialog.</summary>
		private static void SaveThroughWindow()
		{
			SGLoadSaveWindow window = OpenWindow(GuiMessages.ShowSaveDialog);
			EngineHost.Click(Slots(window)[0].gameObject);
			EngineHost.Click(window.AcceptButton.gameObject);
			EngineHost.Click(Dialog("SAVED").Button3Object.gameObject);
			// Waits until both the window and the SAVED dialog are gone, so the next helper call
			// finds fresh objects.
			Scenes.StepUntil(() => UnityEngine.Object.FindObjectOfType<SGLoadSaveWindow>() == null && UnityEngine.Object.FindObjectOfType<MessageDialog>() == null);
		}

		private static void Queue(params WELRENIX.GameData.Serializables.Action[] actions)
		{
			EventManager.Instance.Post(new QueueActionEvent(actions.ToList()));
		}

		/// <summary>The snapshot of the SceneCamera: a PNG of 1920x1080 scaled by 0.15.</summary>
		private static void AssertThumbnail(string id)
		{
			// The thumbnail sits beside the saves as "<ID>.png".
			byte[] png = File.ReadAllBytes(Path.Combine(SaveManager.Instance.SavePath, id + ".png"));
			// The first eight bytes must be the standard PNG signature.
			Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8).ToArray());
			// The PNG header stores width and height as big-endian 32-bit integers at byte offsets
			// 16 and 20. 1920 × 0.15 = 288 and 1080 × 0.15 = 162.
			Assert.Equal(288, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
			Assert.Equal(162, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
		}

		#endregion
	}
}
