using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.GUI.Windows.Menus;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Hints from Yorick, the map and its notes, checklists, stats and achievements, and the
	/// achievements screen.
	/// </summary>
	[Collection("Game")]
	public class ProgressTests
	{
		private readonly BootedGame m_game;
		private readonly List<string> m_shown = new List<string>();

		public ProgressTests(BootedGame game)
		{
			m_game = game;
		}

		[Fact]
		public void YorickGivesTheHintTheGameStateCallsFor()
		{
			Scenes.NewGame();
			YorickWindow window = Object.FindObjectOfType<YorickWindow>();
			GameObject panel = window.m_disabler.gameObject;
			Assert.False(panel.activeSelf);

			GuiManager.Instance.Post(GuiMessages.ShowHintButton);
			Assert.True(panel.activeSelf);

			Watch(() =>
			{
				Scenes.Command(CommandType.Speak, Scenes.Graphic("yorick"));
				Assert.Equal("Doors lead somewhere.", m_shown.Last());

				// Leaving the hall sets left_hall, which turns the conditional hint to its other branch.
				Scenes.Command(CommandType.Go, Scenes.Graphic("door_1"));
				Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
				Scenes.Command(CommandType.Speak, Scenes.Graphic("yorick"));
				Assert.Equal("The corridor is dark. Mind your light.", m_shown.Last());
			});
		}

		[Fact]
		public void TheMapRevealsVisitedRoomsTheirConnectorAndNotes()
		{
			Scenes.NewGame();
			MapControllerWindow map = Object.FindObjectOfType<MapControllerWindow>();
			MapLocation hall = OnPanel<MapLocation>(map, "Room1");
			MapLocation corridor = OnPanel<MapLocation>(map, "Room2");
			MapConnector connector = OnPanel<MapConnector>(map, "Room1-Room2");
			MapNote note = OnPanel<MapNote>(map, "CorridorNote");
			Assert.True(hall.gameObject.activeSelf && hall.CurrentLocation && hall.HighLite.activeSelf);
			Assert.Equal("Entrance Hall", hall.LocationLabel.Text);
			Assert.False(corridor.gameObject.activeSelf);
			Assert.False(connector.gameObject.activeSelf);
			Assert.False(note.gameObject.activeSelf);

			// The "map" hotkey opens the map (the map button's key) and stays usable while it is open.
			EngineHost.PressKey(KeyCode.M);
			Scenes.StepUntil(() => FaderAlpha(map) == 1f);
			Assert.True(map.PanelSelector.DoesItemExist("Castle"));

			Scenes.Command(CommandType.Go, Scenes.Graphic("door_1"));
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			Assert.True(corridor.gameObject.activeSelf && corridor.CurrentLocation && corridor.HighLite.activeSelf);
			Assert.False(hall.CurrentLocation || hall.HighLite.activeSelf);
			Assert.True(connector.gameObject.activeSelf);

			EventManager.Instance.PostImmediately(new QueueActionEvent(new CallScriptFunction("progress_map_note")));
			Scenes.StepUntil(Scenes.CommandHandlerIdle);
			Assert.True(note.gameObject.activeSelf);
			Assert.Equal(new[] { "Room1", "Room2", "map_connector_hall_corridor", "map_note_corridor" },
				SaveSystem.Instance.Data.MapObjects.OrderBy(id => id, System.StringComparer.Ordinal));
			Assert.Contains("Castle", SaveSystem.Instance.Data.MapPanels);

			// Entering the room the player is in (a reload) keeps it marked.
			EventManager.Instance.PostImmediately(new QueueActionEvent(new LoadScene { Name = "Room2" }));
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			Assert.True(corridor.CurrentLocation && corridor.HighLite.activeSelf);

			// The map button takes its key again after its buffer time; the open map lets "map" through.
			EngineHost.Step(70);
			EngineHost.PressKey(KeyCode.M);
			Scenes.StepUntil(() => FaderAlpha(map) == 0f);
			Assert.False(map.MapPanels[0].gameObject.activeSelf);
		}

		[Fact]
		public void TheFirstPanelPickedInTheSelectorIsShown()
		{
			Scenes.NewGame();
			MapControllerWindow map = Object.FindObjectOfType<MapControllerWindow>();
			GameObject tower = Scenes.Child(map.gameObject, "Tower");
			Scenes.Child(tower, "Locations");
			MapWindow towerPanel = tower.AddComponent<MapWindow>();
			towerPanel.PanelID = "Tower";
			towerPanel.Hide();
			map.MapPanels.Add(towerPanel);
			map.PanelSelector.AddItem("Tower");
			EngineHost.PressKey(KeyCode.M);
			Scenes.StepUntil(() => FaderAlpha(map) == 1f);

			// The player's first pick in the popup list switches the panels.
			map.PanelSelector.Selection = "Tower";
			Assert.True(tower.activeSelf);
			Assert.False(map.MapPanels[0].gameObject.activeSelf);
			GuiManager.Instance.Post(GuiMessages.HideMap);
		}

		[Fact]
		public void ChecklistsCountStatsAndAwardAchievementsOnce()
		{
			Scenes.NewGame();
			ForgetProgress();
			GuiManager.Instance.Post(GuiMessages.ShowHintButton);

			Watch(() =>
			{
				// Examine checks the item off the automatic list; its actions (run ahead of the
				// interaction's) add to a stat and award an achievement with a message.
				Scenes.Command(CommandType.Examine, Scenes.Graphic("yorick"));
				Assert.Equal(new[] { "Achievement unlocked: First Look.", "A grinning skull that knows more than it says." }, m_shown);
				Assert.Equal(1, StatManager.Instance.GetStatValue("progress_things_examined"));
				Assert.Equal("true", StatManager.Instance.GetAchievementStatus("progress_first_look"));

				// The Speak interaction checks the entry off its list explicitly.
				Scenes.Command(CommandType.Speak, Scenes.Graphic("yorick"));
				Assert.Equal(1, StatManager.Instance.GetStatValue("progress_hints_heard"));

				// An entry is checked once: examining again changes nothing.
				m_shown.Clear();
				Scenes.Command(CommandType.Examine, Scenes.Graphic("yorick"));
				Assert.Equal(new[] { "A grinning skull that knows more than it says." }, m_shown);
				Assert.Equal(1, StatManager.Instance.GetStatValue("progress_things_examined"));
			});

			// The progress is in the stats file, across save games.
			StatData saved = Object.FindObjectOfType<WELRENIX.AdapterImpl.SaveSystemAdapter>()
				.LoadStats(Path.Combine(SaveManager.Instance.SavePath, "stats"));
			Assert.Equal("true", saved.Achievements["progress_first_look"].Value);
			Assert.Equal(1, saved.GameStats["progress_things_examined"].Value);
			Assert.Equal(new[] { "yorick" }, saved.ChecklistsProgress["progress_examined"].CheckedEntries);
		}

		[Fact]
		public void TheAchievementsScreenListsUnlockedBeforeLocked()
		{
			Scenes.ToMainMenu();
			StatManager.Instance.ClearAchievement("progress_first_look");
			StatManager.Instance.AwardAchievement("progress_map_reader");

			GameObject screen = NGUITools.AddChild(GameObject.Find("UI Root (2D)"), Scenes.AchievementsWindowPrefab());
			EngineHost.Step();
			AchievementSlot[] slots = screen.GetComponentsInChildren<AchievementSlot>();
			Assert.Equal(new[] { "progress_map_reader", "progress_first_look" }, slots.Select(s => s.ID));
			Assert.Equal(new[] { true, false }, slots.Select(s => s.Achieved));
			Assert.Equal(new[] { "Map Reader", "First Look" }, slots.Select(s => s.Title.Text));
			Assert.Equal("Find a note on the map.", slots[0].Description.Text);
			Assert.Equal(new[] { "achievement_map_reader", "achievement_locked" }, slots.Select(s => s.Picture.SpriteName));
			Object.Destroy(screen);
			EngineHost.Step();
		}

		#region Helpers

		/// <summary>Runs the body while recording the texts shown in the text window.</summary>
		private void Watch(System.Action body)
		{
			Callback<string, bool> onText = (text, record) => m_shown.Add(text);
			GuiManager.Instance.AddHandler(GuiMessages.ShowItemText, onText);
			try
			{
				body();
			}
			finally
			{
				GuiManager.Instance.RemoveHandler(GuiMessages.ShowItemText, onText);
			}
		}

		/// <summary>Unchecks Yorick on both lists, zeroes their stats and clears the award.</summary>
		private static void ForgetProgress()
		{
			foreach (string list in new[] { "progress_examined", "progress_hints" })
			{
				ChecklistProgress progress = StatManager.Instance.GetChecklistProgress(list);
				if (progress != null)
				{
					progress.CheckedEntries.Remove("yorick");
				}
			}
			StatManager.Instance.SetStatValue("progress_things_examined", 0);
			StatManager.Instance.SetStatValue("progress_hints_heard", 0);
			StatManager.Instance.ClearAchievement("progress_first_look");
		}

		/// <summary>A map object of the first panel by name, shown or not.</summary>
		private static T OnPanel<T>(MapControllerWindow map, string name) where T : Component
		{
			Transform objects = map.MapPanels[0].transform.GetChild(0);
			for (int i = 0; i < objects.childCount; i++)
			{
				if (objects.GetChild(i).gameObject.name == name)
				{
					return objects.GetChild(i).GetComponent<T>();
				}
			}
			return null;
		}

		private static float FaderAlpha(MapControllerWindow map)
		{
			return map.FaderPanels[0].Alpha;
		}

		#endregion
	}
}
