using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Sound;
using WELRENIX.Utility;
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
				EngineHost.Click(Scenes.Graphic("cmd_statue_1"));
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

		[Fact]
		public void TheTestSceneScriptsLoadAPostAndPressAsWritten()
		{
			Scenes.NewGame();
			GameObject scripts = new GameObject("TestScripts");
			scripts.AddComponent<LoadItemCollectionTest>();
			scripts.AddComponent<TestEventManager>();
			scripts.AddComponent<SoundManagerTest>();
			scripts.AddComponent<MeshRenderer>();
			scripts.AddComponent<Click>();
			// OnPressHandler is internal to the game: added by name, its field set as the inspector does.
			Component press = scripts.AddComponent("OnPressHandler");
			press.GetType().GetField("GuiMessage").SetValue(press, "test_pressed");
			int pressed = 0;
			Callback onPressed = () => pressed++;
			GuiManager.Instance.AddHandler("test_pressed", onPressed);
			try
			{
				EngineHost.Step(2);
				// TestEventManager posts a TestEvent at start; its button posts AnotherEvent in 2 s and a TestEvent in 1 s.
				Assert.Contains(EngineHost.Log, l => l.StartsWith("Log: This message better show. - Time:"));
				EngineHost.ClickButton("Post AnotherEvent");
				EngineHost.Step(150);
				List<string> posted = EngineHost.Log.Where(l => l.StartsWith("Log: before!") || l.StartsWith("Log: AnotherEvent")).ToList();
				Assert.Equal(2, posted.Count);
				Assert.StartsWith("Log: before!", posted[0]);

				// SoundManagerTest loads and plays the selected sound.
				EngineHost.ClickButton("Load Selected");
				EngineHost.Step();
				EngineHost.ClickButton("Play Selected");
				EngineHost.Step();
				Assert.True(SoundManager.Instance.GetLoadedClip("Test1").isPlaying);
				EngineHost.ClickButton("Unload All");
				EngineHost.Step();
				Assert.Null(SoundManager.Instance.GetLoadedClip("Test1"));

				// Click turns red at start and green when the mouse comes up on it; OnPressHandler posts its message.
				Assert.Equal(Color.red, scripts.renderer.material.color);
				scripts.SendMessage("OnMouseUp");
				Assert.Equal(Color.green, scripts.renderer.material.color);
				EngineHost.Click(scripts);
				Assert.Contains("Log: PIKA PIKA", EngineHost.Log);
				scripts.SendMessage("OnPress");
				Assert.Equal(1, pressed);

				// The Level loader loads Room1 directly.
				GameObject loader = new GameObject("LoadTest");
				loader.AddComponent<LoadTest>();
				EngineHost.Step();
				EngineHost.ClickButton("Load Room1");
				Scenes.StepUntil(() => loader == null && Application.loadedLevelName == "Room1");
				// The room reports itself loaded before the next test changes scenes.
				EngineHost.Step(5);
			}
			finally
			{
				GuiManager.Instance.RemoveHandler("test_pressed", onPressed);
				Object.Destroy(scripts);
				EngineHost.Step();
			}
		}

		[Fact]
		public void TheDemoControlsTheButtonDispatcherAndTheBuildCleanupScriptsActAsWritten()
		{
			Scenes.NewGame();
			GameObject player = new GameObject("Player");
			player.AddComponent<Rigidbody>();
			BasicCharacterControls controls = player.AddComponent<BasicCharacterControls>();
			player.AddComponent<BasicCharacterControllerGUI>();
			GameObject panel = new GameObject("Panel");
			DirtyButtonHandler handler = panel.AddComponent<DirtyButtonHandler>();
			handler.TriggerOnWhatType = "panel";
			handler.TweenToX = 10f;
			handler.duration = 0.5f;
			GameObject button = new GameObject("Button");
			button.AddComponent<NguiClickDispatcher>().Type = "panel";
			GameObject particles = new GameObject("Torch");
			Scenes.Child(particles, "Flames").AddComponent<ParticleSystem>();
			GameObject checker = new GameObject("Checker");
			checker.AddComponent<PlayOnAwakeChecker>();
			foreach (GameObject go in new[] { player, panel, button, particles, checker })
			{
				Object.DontDestroyOnLoad(go);
			}
			try
			{
				// W pushes the body along its local -x; nothing moves while the cutscene plays.
				EngineHost.HoldKey(KeyCode.W);
				EngineHost.Step(3);
				EngineHost.ReleaseKey(KeyCode.W);
				EngineHost.Step();
				Assert.True(player.GetComponent<Rigidbody>().velocity.x < 0f);
				GameObject sequence = new GameObject("Cutscene");
				controls.cutscene = sequence.AddComponent<USSequencer>();
				controls.cutscene.Play();
				Vector3 before = player.GetComponent<Rigidbody>().velocity;
				EngineHost.HoldKey(KeyCode.D);
				EngineHost.Step(3);
				EngineHost.ReleaseKey(KeyCode.D);
				Assert.Equal(before, player.GetComponent<Rigidbody>().velocity);
				Object.Destroy(sequence);

				// The dispatcher's click tweens the panel out, a second click back.
				EngineHost.Step();
				EngineHost.Click(button);
				EngineHost.Step(60);
				Assert.Equal(10f, panel.transform.position.x, 3);
				EngineHost.Click(button);
				EngineHost.Step(60);
				Assert.Equal(0f, panel.transform.position.x, 3);

				// After a level load the checker names every particle system that plays on awake.
				Scenes.NewGame();
				Assert.Contains(EngineHost.Log, l => l.StartsWith("Warning:") && l.EndsWith("PLAYONAWAKE > Torch > Flames"));

				// In a player DestroyInBuilds removes its object, and LoadBehaviour either way.
				GameObject editorOnly = new GameObject("EditorOnly");
				editorOnly.AddComponent<DestroyInBuilds>();
				GameObject kept = new GameObject("Kept");
				kept.AddComponent<LoadBehaviour>();
				GameObject dropped = new GameObject("Dropped");
				dropped.SetActive(false);
				dropped.AddComponent<LoadBehaviour>().DestroyOnLoad = true;
				dropped.SetActive(true);
				EngineHost.Step();
				Assert.True(editorOnly == null && dropped == null);
				Assert.True(kept == null);
			}
			finally
			{
				foreach (GameObject go in new[] { player, panel, button, particles, checker })
				{
					Object.Destroy(go);
				}
				EngineHost.Step();
			}
		}

		[Fact]
		public void TheButtonHandlerTweensBackUnderItsParentAndStopsListeningOnceDestroyed()
		{
			GameObject root = new GameObject("HandlerRoot");
			Object.DontDestroyOnLoad(root);
			root.transform.position = new Vector3(100f, 0f, 0f);
			GameObject panel = Scenes.Child(root, "Panel");
			panel.transform.localPosition = Vector3.zero;
			DirtyButtonHandler handler = panel.AddComponent<DirtyButtonHandler>();
			handler.TriggerOnWhatType = "slide";
			handler.TweenToX = 10f;
			handler.duration = 0.5f;
			EngineHost.Step();
			EventManager.Instance.PostImmediately(new DirtyButtonEvent("slide"));
			EngineHost.Step(60);
			Assert.Equal(10f, panel.transform.localPosition.x, 3);
			EventManager.Instance.PostImmediately(new DirtyButtonEvent("slide"));
			EngineHost.Step(60);
			Assert.Equal(0f, panel.transform.localPosition.x, 3);

			Object.Destroy(handler);
			EngineHost.Step();
			EventManager.Instance.PostImmediately(new DirtyButtonEvent("slide"));
			EngineHost.Step(60);
			Assert.Equal(0f, panel.transform.localPosition.x, 3);
			Object.Destroy(root);
			EngineHost.Step();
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
