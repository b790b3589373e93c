/*
 * Checks how turns drive the rest of the game in a freshly started game. It covers turn cost per
 * command, turn counters that tick, ring and get destroyed, the torch's burn counter, the summed
 * room light level and the darkness mask that follows it, the screen overlay, death in the dark
 * and the way back to the main menu. Commands are issued on item graphics found by unique ID and
 * state. Results are read from SaveSystem, TurnManager and LightingManager. Visual effects are
 * waited on by stepping frames until the mask reaches the share of light the level gives. Event
 * and GUI handlers are removed in finally blocks because the game is shared by the whole
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;
using Action = WELRENIX.GameData.Serializables.Action;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	/// <summary>Turns, turn counters, the torch, lighting and darkness, death and game over.</summary>
	[Collection("Game")]
	public class TurnTests
	{
		/// <summary>
		/// Receives the shared game but keeps nothing; every test reaches it through the
		/// singletons.
		/// </summary>
		public TurnTests(BootedGame game)
		{
		}

		[Fact]
		public void CommandsChargeTheirTurnCost()
		{
			Scenes.NewGame();
			List<TurnCountChanged> changes = new List<TurnCountChanged>();
			EventManager.EventDelegate<TurnCountChanged> record = e => changes.Add(e);
			EventManager.Instance.Subscribe(record);
			try
			{
				int turns = SaveSystem.Instance.NumTurns;
				Scenes.Command(CommandType.Speak, Graphic("door_1", "closed"));
				Assert.Equal(turns + 1, SaveSystem.Instance.NumTurns);
				// Speak costs one turn, reported as a single TurnCountChanged with Difference 1
				// and the new total.
				Assert.Equal(1, changes.Single().Difference);
				Assert.Equal(turns + 1, changes.Single().CurrentTurnCount);

				// Examining costs nothing.
				Scenes.Command(CommandType.Examine, Graphic("door_1", "closed"));
				Assert.Equal(turns + 1, SaveSystem.Instance.NumTurns);
				// Still one change event, so a zero-cost Examine raises none.
				Assert.Single(changes);
			}
			finally
			{
				EventManager.Instance.Unsubscribe(record);
			}
		}

		[Fact]
		public void TheLitTorchBurnsDownAndTheDarknessFollows()
		{
			Scenes.NewGame();
			DarknessMask mask = UnityEngine.Object.FindObjectOfType<DarknessMask>();
			// The entrance hall alone gives level 2, so the mask settles at 2 / 30.
			Assert.Equal(2, LightingManager.Instance.RoomLightingLevel);
			Dims(mask, 2);

			Scenes.Command(CommandType.Hit, Graphic("torch_1", "unlit"));
			ItemInstance torch = SaveSystem.Instance.GetSavedItemData("torch_1");
			Assert.Equal("lit", torch.StateID);
			TurnCounter counter = TurnManager.Instance.GetTurnCounter("torch_1_burn");
			Assert.True(counter.LinkedToUseCount);
			Assert.Contains(counter, SaveSystem.Instance.Data.TurnCounters);
			// Lighting the torch adds 6. Its burn counter is linked to the torch's use count and
			// stored in the saved counters.
			Assert.Equal(2 + 6, LightingManager.Instance.RoomLightingLevel);
			Dims(mask, 8);

			// No state changes while it burns: the interface torch reads the use count when each turn
			// is announced, which is before the counters burn that turn off.
			for (int useCount = 5; useCount > 0; useCount--)
			{
				Scenes.Command(CommandType.Speak, Graphic("torch_1", "lit"));
				Assert.Equal("lit", torch.StateID);
				Assert.Equal(useCount, torch.UseCount);
				Assert.Equal(useCount, counter.Count);
				// The light lags the use count by one turn. For example, at use count 5 the level
				// is still 2 + 6 = 8, and at use count 1 it is 4.
				Assert.Equal(2 + useCount + 1, LightingManager.Instance.RoomLightingLevel);
				Dims(mask, 2 + useCount + 1);
			}

			// The last turn burns it out: no light, and the hall is light enough to live.
			Scenes.Command(CommandType.Speak, Graphic("torch_1", "lit"));
			Assert.Equal("burnt", torch.StateID);
			// Burning out also removes the torch's counter, so no counters are left.
			Assert.Empty(TurnManager.Instance.CounterIDs());
			Assert.Equal(2, LightingManager.Instance.RoomLightingLevel);
			Dims(mask, 2);
			// Level 2 keeps the player alive in Room1, unlike the darker corridor in the death
			// test.
			Assert.True(Scenes.In("Room1"));
		}

		[Fact]
		public void ARepeatingCounterTicksRingsAndIsDestroyed()
		{
			Scenes.NewGame();
			// The "#instance" prefix is replaced by the caller's ID, which is why the counter is
			// looked up as "Room1_tick".
			Scenes.Run("Room1", new CreateTurnCounter { ID = "#instance_tick", CallerID = "Room1", Count = 2, Repeat = true,
				UpdateFunction = "turns_tick", ExpireFunction = "turns_ring" });
			Assert.Contains(TurnManager.Instance.GetTurnCounter("Room1_tick"), SaveSystem.Instance.Data.TurnCounters);

			// The ticks and rings expected after each of four turns for a repeating counter of 2.
			int[][] expected = { new[] { 1, 0 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 2, 2 } };
			foreach (int[] tickAndRing in expected)
			{
				Scenes.Command(CommandType.Speak, Graphic("door_1", "closed"));
				Assert.Equal(tickAndRing[0].ToString(), SaveSystem.Instance.GetGlobalState("turns_ticks").Value);
				Assert.Equal(tickAndRing[1].ToString(), SaveSystem.Instance.GetGlobalState("turns_rings").Value);
			}
			// After ringing, the repeating counter is back at its full count of 2.
			Assert.Equal(2, TurnManager.Instance.GetTurnCounter("Room1_tick").Count);

			Scenes.Run("Room1", new DestroyTurnCounter { ID = "#instance_tick" });
			Assert.Empty(TurnManager.Instance.CounterIDs());
			Assert.Empty(SaveSystem.Instance.Data.TurnCounters);
			Scenes.Command(CommandType.Speak, Graphic("door_1", "closed"));
			// Once the counter is destroyed, a further turn leaves the tick total at 2.
			Assert.Equal("2", SaveSystem.Instance.GetGlobalState("turns_ticks").Value);
		}

		[Fact]
		public void TheLightLevelSumsRoomItemsTorchAndTemporaryLights()
		{
			Scenes.NewGame();
			Scenes.Run(new LoadScene("Room3"));
			Scenes.StepUntil(() => Scenes.In("Room3") && Scenes.CommandHandlerIdle());
			// The crypt gives nothing, its candle 4.
			Assert.Equal(4, LightingManager.Instance.RoomLightingLevel);

			// With Duration 0 the extra light of 3 stays for the checks below: 4 + 3 = 7.
			Scenes.Run(new AddLight { Value = 3, Duration = 0 });
			Assert.Equal(7, LightingManager.Instance.RoomLightingLevel);

			Scenes.Command(CommandType.Hit, Graphic("torch_1", "unlit"));
			Assert.Equal(13, LightingManager.Instance.RoomLightingLevel);

			Scenes.Run(new HideItem("candle_1") { FadeDuration = 0 });
			// The sum 4 + 3 + 6 = 13 loses the hidden candle's 4, giving 9.
			Assert.Equal(9, LightingManager.Instance.RoomLightingLevel);
			Dims(UnityEngine.Object.FindObjectOfType<DarknessMask>(), 9);

			InteractionData data = new InteractionData(null, null, CommandType.None, null);
			// With the level at 9: less than 10 holds, greater than 9 fails, and equal to 9 holds.
			Assert.True(new ActionConditionLight { ValueLessThan = 10 }.Evaluate(data));
			Assert.False(new ActionConditionLight { ValueGreaterThan = 9 }.Evaluate(data));
			Assert.True(new ActionConditionLight { ValueEqualTo = 9 }.Evaluate(data));
		}

		/// <summary>The darkness effect's lights camera goes with the room whose camera holds the effect.</summary>
		[Fact]
		public void TheDarknessLightsCameraGoesWithItsRoom()
		{
			Scenes.NewGame();
			Assert.Single(Camera.allCameras, c => c.name == "DarknessMask");
			Scenes.ToMainMenu();
			EngineHost.Step();
			// One frame after leaving for the main menu, the DarknessMask camera is gone.
			Assert.DoesNotContain(Camera.allCameras, c => c.name == "DarknessMask");
		}

		/// <summary>The full screen overlay darkens over the last startFadeValue (10) turns of its counter.</summary>
		[Fact]
		public void TheScreenOverlayDarkensAsTheTurnsRunOut()
		{
			Scenes.NewGame();
			MonoBehaviour effects = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Single(b => b.GetType().Name == "FullScreenEffects");
			// The fields are reached by name through reflection, so renaming them in
			// FullScreenEffects breaks this test.
			effects.GetType().GetField("counter").SetValue(effects, 12f);
			ScreenOverlay overlay = ((Camera)effects.GetType().GetField("GameCamera").GetValue(effects)).GetComponent<ScreenOverlay>();
			SaveSystem.Instance.UpdateTurnCount(2);
			// The overlay stays clear after the first update and is half dark after the second.
			Assert.Equal(0f, overlay.intensity);
			SaveSystem.Instance.UpdateTurnCount(5);
			Assert.Equal(0.5f, overlay.intensity);
		}

		[Fact]
		public void TheTorchGoingOutInTheDarkKillsAndGameOverLeadsToTheMenu()
		{
			Scenes.NewGame();
			List<string> messages = new List<string>();
			Callback dead = () => messages.Add("thyself_dead");
			GuiManager.Instance.AddHandler("thyself_dead", dead);
			bool deathTransition = false;
			EventManager.EventDelegate<WELRENIX.TransitionSystem.TransitionStartedEvent> started =
				e => deathTransition |= UnityEngine.Object.FindObjectOfType<Death>() != null;
			EventManager.Instance.Subscribe(started);
			try
			{
				Scenes.Command(CommandType.Hit, Graphic("torch_1", "unlit"));
				Scenes.Command(CommandType.Go, Graphic("door_1", "closed"));
				Assert.True(Scenes.In("Room2"));
				// The corridor gives 1, plus the lit torch's 6.
				Assert.Equal(1 + 6, LightingManager.Instance.RoomLightingLevel);
				for (int turn = 0; turn < 4; turn++)
				{
					Scenes.Command(CommandType.Speak, Graphic("torch_1", "lit"));
				}
				// Four turns in, the torch still burns and there is no game over.
				Assert.Null(UnityEngine.Object.FindObjectOfType<GameOverDialog>());

				// The last turn: the torch is out, the corridor too dark, the player dies.
				Scenes.Command(CommandType.Speak, Graphic("torch_1", "lit"));
				Assert.True(deathTransition);
				Assert.Equal("CinematicGenericDeath1", Application.loadedLevelName);
				Assert.Equal(new[] { "thyself_dead" }, messages);
				GameOverDialog gameOver = UnityEngine.Object.FindObjectOfType<GameOverDialog>();
				Assert.NotNull(gameOver);
				// Game data still exists while the game over dialog is up; it is cleared only
				// after returning to the menu.
				Assert.NotNull(SaveSystem.Instance.Data);

				EngineHost.Click(gameOver.GetComponentInChildren<ClickHandler>().gameObject);
				Scenes.StepUntil(() => Scenes.In("MainMenu"));
				Assert.Null(SaveSystem.Instance.Data);
				// The null-conditional covers the menu scene having no such UI root.
				Assert.Null(GameObject.Find("UI Root (2D)")?.GetComponent<MainUIController>());
			}
			finally
			{
				GuiManager.Instance.RemoveHandler("thyself_dead", dead);
				EventManager.Instance.Unsubscribe(started);
			}
		}

		[Fact]
		public void EndGameReturnsToTheMainMenu()
		{
			Scenes.NewGame();
			EventManager.Instance.Post(new QueueActionEvent(new EndGame()));
			Scenes.StepUntil(() => Scenes.In("MainMenu"));
			// Ending the game clears the save data, as death does.
			Assert.Null(SaveSystem.Instance.Data);
		}

		#region Helpers

		/// <summary>The graphic of an item's state, in the room or the interface.</summary>
		private static GameObject Graphic(string uniqueId, string state)
		{
			// Single throws unless exactly one graphic matches the item and state, room and
			// interface included.
			return UnityEngine.Object.FindObjectsOfType<ItemGraphic>().Single(g => g.Parent.UniqueID == uniqueId && g.StateID == state).gameObject;
		}

		/// <summary>Waits until the darkness mask has faded to the share of full light the level gives.</summary>
		private static void Dims(DarknessMask mask, int level)
		{
			// The expected mask light is level / 30 with a floor of 0.03. For example, level 8
			// gives 0.2667 and level 0 gives 0.03.
			float expected = Mathf.Max(level / 30f, 0.03f);
			// Waits up to 200 frames for the fade to arrive within 0.0001.
			Scenes.StepUntil(() => Math.Abs(mask.RoomLight - expected) < 0.0001f, 200);
		}

		#endregion
	}
}
