using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	/// <summary>The debug menu and its windows, the level skipper and the developer scripts.</summary>
	[Collection("Game")]
	public class DebugTests
	{
		private static readonly string[] s_windows = { "Animations", "Checklists", "Cinematics", "Inventory", "Items", "Misc", "Scene", "Stats", "TurnCounters", "Warp" };

		private readonly BootedGame m_game;

		public DebugTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void TheBackQuoteOpensTheDebugMenuOnlyInADevelopmentBuild()
		{
			Scenes.NewGame();
			// The shipped build info is a release build: the key does nothing.
			EngineHost.PressKey(KeyCode.BackQuote);
			EngineHost.Step(2);
			Assert.DoesNotContain("Misc", EngineHost.GuiTexts);

			RunDevelopmentBuild(() =>
			{
				Assert.Contains("Turn number: 0", EngineHost.GuiTexts);
				Assert.Contains("Light level: 2", EngineHost.GuiTexts);
				Assert.Equal(s_windows, EngineHost.GuiTexts.Intersect(s_windows.Concat(new[] { "Steam" })));

				// Checklists lists the checklists and a checklist's checked entries; Stats the game stats.
				EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Examine, true));
				EngineHost.Step();
				EngineHost.Click(Object.FindObjectsOfType<ItemGraphic>().First(g => g.Parent.UniqueID == "cmd_statue_1").gameObject);
				Scenes.StepUntil(() => StatManager.Instance.GetChecklistProgress("cmd_examined") != null);
				Open("Checklists");
				Click("cmd_examined");
				Assert.Contains("Checked: 1", EngineHost.GuiTexts);
				Assert.Contains("cmd_statue_1", EngineHost.GuiTexts);
				Open("Stats");
				Assert.Contains("progress_things_examined", EngineHost.GuiTexts);

				// Misc resets the local stats: the build info and the game stats are gone.
				Open("Misc");
				Click("Reset Local Stat Data");
				Assert.Equal(string.Empty, StatManager.Instance.GetBuildInfo().DevelopmentBuild ?? string.Empty);
				Assert.Empty(StatManager.Instance.GetGameStats());
				// The next start reads the build info and adds the stats of GameStats.xml again.
				StatManager.Instance.LoadStats();
				StatManager.Instance.Initialize(new ChecklistContainer(), GameDataLoader.LoadDataFromResources<GameStatContainer>("GameStats"));
			});
		}

		[Fact]
		public void TheItemsSceneAndTurnCounterWindowsChangeTheRoom()
		{
			RunDevelopmentBuild(() =>
			{
				EventManager.Instance.Post(new QueueActionEvent(new CreateTurnCounter { ID = "debug_counter", Count = 50 }));
				Scenes.StepUntil(Scenes.CommandHandlerIdle);
				Open("Items");
				Click("door_1");
				Assert.Contains("UseCount: 0", EngineHost.GuiTexts);
				Click("Hide");
				Scenes.StepUntil(() => SaveSystem.Instance.GetSavedItemData("door_1").Alpha == 0f);
				Click("Show");
				Scenes.StepUntil(() => SaveSystem.Instance.GetSavedItemData("door_1").Alpha == 1f);
				Click("open");
				Scenes.StepUntil(() => SaveSystem.Instance.GetSavedItemData("door_1").StateID == "open");

				Open("Scene");
				Assert.Contains("State: default", EngineHost.GuiTexts);
				Click("dark");
				Scenes.StepUntil(() => Object.FindObjectOfType<WelrenixScene>().CurrentState.ID == "dark");

				Open("TurnCounters");
				Click("debug_counter");
				Assert.Contains("Count: " + TurnManager.Instance.GetTurnCounter("debug_counter").Count, EngineHost.GuiTexts);
				Click("Force Expire");
				Assert.Equal(1, TurnManager.Instance.GetTurnCounter("debug_counter").Count);
			});
		}

		[Fact]
		public void TheInventoryAndAnimationsWindowsActOnTheGame()
		{
			RunDevelopmentBuild(() =>
			{
				Open("Inventory");
				EngineHost.TypeText("door_1");
				Click("Add");
				Scenes.StepUntil(() => InventoryManager.Instance.GetInventoryItem("door_1") != null);
				Click("door_1");
				Click("open");
				Scenes.StepUntil(() => SaveSystem.Instance.GetSavedItemData("door_1").StateID == "open");
				Click("Remove from Inventory");
				Scenes.StepUntil(() => InventoryManager.Instance.GetInventoryItem("door_1") == null);

				// Animations plays a function of the room's camera shake.
				Open("Animations");
				Click("Camera");
				Click("Hit");
				CameraShake shake = Object.FindObjectOfType<CameraShake>();
				Scenes.StepUntil(() => shake.animation.clip == shake.HitAnimation);
			});
		}

		[Fact]
		public void TheWarpAndCinematicsWindowsLeaveTheRoomAndComeBack()
		{
			RunDevelopmentBuild(() =>
			{
				// Warp: a typed room, a transition, without its enter actions.
				Open("Warp");
				EngineHost.TypeText("Room2");
				Click("Skip Enter Actions");
				Click("FadeToBlackTransition");
				Click("Go!");
				Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
				Assert.Equal("0", SaveSystem.Instance.GetGlobalState("room2_visits").Value);

				// Cinematics plays a cutscene, then reloads the room.
				Open("Cinematics");
				Click(Scenes.RoomCutscene);
				Scenes.StepUntil(() => Scenes.In(Scenes.RoomCutscene));
				Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			});
		}

		[Fact]
		public void TheLevelSkipperLoadsATypedRoom()
		{
			Scenes.NewGame();
			GameObject skipper = new GameObject("LevelSkipper");
			skipper.AddComponent<LevelSkipper>();
			try
			{
				EngineHost.Step();
				Assert.DoesNotContain("Go To", EngineHost.GuiTexts);
				EngineHost.PressKey(KeyCode.L);
				EngineHost.Step();
				EngineHost.TypeText("Room2");
				EngineHost.Step();
				EngineHost.ClickButton("Go To");
				Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			}
			finally
			{
				Object.Destroy(skipper);
			}
		}

		/// <summary>Writes a development build's GameBuildInfo.xml beside the data folder, starts a second debug menu that reads it, starts a new game, opens the menu, runs the body and puts the release build back.</summary>
		private void RunDevelopmentBuild(System.Action body)
		{
			string buildInfo = Path.Combine(m_game.Folder, "GameBuildInfo.xml");
			string release = File.ReadAllText(buildInfo);
			File.WriteAllText(buildInfo, release.Replace("<DevelopmentBuild></DevelopmentBuild>", "<DevelopmentBuild>development</DevelopmentBuild>"));
			// The stats go to their file first, so that reading the new build info keeps them.
			StatManager.Instance.SaveStats();
			StatManager.Instance.LoadStats();
			GameObject root = Scenes.DebugRoot();
			try
			{
				EngineHost.Step(2);
				Scenes.NewGame();
				EngineHost.PressKey(KeyCode.BackQuote);
				EngineHost.Step(2);
				body();
			}
			finally
			{
				Object.Destroy(root);
				File.WriteAllText(buildInfo, release);
				StatManager.Instance.SaveStats();
				StatManager.Instance.LoadStats();
				EngineHost.Step();
			}
		}

		/// <summary>Selects a window of the debug menu.</summary>
		private static void Open(string window)
		{
			Assert.Contains(window, EngineHost.GuiTexts);
			Click(window);
		}

		/// <summary>Clicks an OnGUI button and lets two frames run.</summary>
		private static void Click(string label)
		{
			EngineHost.ClickButton(label);
			EngineHost.Step(2);
		}
	}
}
