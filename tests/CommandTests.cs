// Commands on the items of Room1 (J17-J23) and the text window that shows their messages (J24).
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tests in the Game collection share one BootedGame and run one at a time. Each therefore
	/// starts with Scenes.NewGame and undoes any handler or setting it changes.
	/// </summary>
	[Collection("Game")]
	public class CommandTests
	{
		private readonly BootedGame m_game;

		public CommandTests(BootedGame game)
		{
			m_game = game;
		}

		#region Helpers

		private static TextWindowController Window
		{
			// Found anew on each read, so it follows whichever TextWindowController the current
			// scene holds.
			get { return Object.FindObjectOfType<TextWindowController>(); }
		}

		/// <summary>What the normal writer's label shows.</summary>
		private static string Text
		{
			get { return Window.NormalizedState.NormalWriter.NormalTextLabel.text; }
		}

		private static void Shows(string text)
		{
			// Polls frame by frame rather than asserting at once, because a message appears some
			// frames after the click that causes it.
			Scenes.StepUntil(() => Text == text);
		}

		private static WelrenixCommandButton Button(CommandType command)
		{
			// First throws when no button in the scene carries that verb.
			return Object.FindObjectsOfType<WelrenixCommandButton>().First(b => b.Command == command);
		}

		/// <summary>Clicks the verb button, as NGUI's UICamera does.</summary>
		private static void Verb(CommandType command)
		{
			EngineHost.Click(Button(command).gameObject);
			// The two frames let the click reach the button and the selection take effect before
			// the next input is sent.
			EngineHost.Step(2);
		}

		private static void ClickItem(string uniqueId)
		{
			EngineHost.Click(Scenes.Graphic(uniqueId));
			EngineHost.Step(2);
		}

		/// <summary>A double click as UICamera sends it: a click, then a click with a double click.</summary>
		private static void DoubleClickItem(string uniqueId)
		{
			GameObject graphic = Scenes.Graphic(uniqueId);
			EngineHost.Click(graphic);
			EngineHost.Step(2);
			EngineHost.Click(graphic);
			EngineHost.DoubleClick(graphic);
			EngineHost.Step(2);
		}

		/// <summary>Waits for the message and for the actions to finish.</summary>
		private static void Done(string text)
		{
			Shows(text);
			// Waiting for the handler to become idle keeps the next command from arriving while
			// actions still run, when it would be blocked.
			Scenes.StepUntil(Scenes.CommandHandlerIdle);
		}

		private static void Run(CommandType verb, string uniqueId, string text)
		{
			Verb(verb);
			ClickItem(uniqueId);
			Done(text);
		}

		private static int Global(string id)
		{
			// Global states are kept as text; int.Parse throws if one holds no number.
			return int.Parse(SaveSystem.Instance.GetGlobalState(id).Value);
		}

		#endregion

		#region J17 Choosing

		/// <summary>
		/// Covers both orders. The verb button stays selected until an item is clicked, and after
		/// the command runs it is neither selected nor disabled. Then the item is chosen first and
		/// the Open verb completes the command.
		/// </summary>
		[Fact]
		public void VerbThenItemOrItemThenVerbRunsTheCommand()
		{
			Scenes.NewGame();
			Verb(CommandType.Examine);
			Assert.True(Button(CommandType.Examine).IsSelected);
			ClickItem("cmd_statue_1");
			Done("A stone statue of a king.");
			Assert.False(Button(CommandType.Examine).IsSelected);
			Assert.False(Button(CommandType.Examine).IsDisabled);

			ClickItem("cmd_chest_1");
			Verb(CommandType.Open);
			Done("You open the chest.");
		}

		/// <summary>
		/// No verb is selected, so the double click alone picks the command. For the key that
		/// command is Take, which puts the key into the inventory.
		/// </summary>
		[Fact]
		public void DoubleClickRunsTheStatesDoubleClickCommand()
		{
			Scenes.NewGame();
			DoubleClickItem("cmd_key_1");
			Done("You take the brass key.");
			Assert.NotNull(InventoryManager.Instance.GetInventoryItem("cmd_key_1"));
		}

		/// <summary>
		/// Ground is not an item, so examining it shows the scene's own description.
		/// </summary>
		[Fact]
		public void ClickingTheGroundTargetsTheScene()
		{
			Scenes.NewGame();
			Verb(CommandType.Examine);
			EngineHost.Click(GameObject.Find("Ground"));
			Done("A cold stone hall.");
		}

		/// <summary>
		/// The right button is sent as Mouse1. PressKey puts it down one frame and up the next, so
		/// three steps cover the whole press. Clicking a selected verb again unselects it. After 30
		/// quiet frames the label must still show what it showed before, proving nothing ran.
		/// </summary>
		[Fact]
		public void RightButtonAndASecondClickOnTheVerbCancel()
		{
			Scenes.NewGame();
			string before = Text;
			Verb(CommandType.Examine);
			EngineHost.PressKey(KeyCode.Mouse1);
			EngineHost.Step(3);
			Assert.False(Button(CommandType.Examine).IsSelected);
			ClickItem("cmd_statue_1");
			EngineHost.PressKey(KeyCode.Mouse1);
			EngineHost.Step(3);
			Verb(CommandType.Examine);
			Verb(CommandType.Examine);
			Assert.False(Button(CommandType.Examine).IsSelected);
			EngineHost.Step(30);
			Assert.Equal(before, Text);

			// Neither the verb nor the statue is left selected.
			Verb(CommandType.Examine);
			ClickItem("cmd_chest_1");
			// The chest's description, rather than the statue's, shows that the statue clicked
			// earlier was dropped.
			Done("A wooden chest.");
		}

		/// <summary>
		/// With Use selected, the first item becomes the primary and the window asks for a second
		/// target. Clicking the primary again clears the prompt but keeps Use selected. A new item
		/// then becomes the primary, and the right button clears both the prompt and the verb.
		/// </summary>
		[Fact]
		public void TheSecondTargetIsUndoneByThePrimaryOrTheRightButton()
		{
			Scenes.NewGame();
			Verb(CommandType.Use);
			ClickItem("cmd_key_1");
			Shows("Use the brass key on what?");
			ClickItem("cmd_key_1");
			Shows(string.Empty);
			Assert.True(Button(CommandType.Use).IsSelected);
			ClickItem("cmd_apple_1");
			Shows("Use the apple on what?");
			EngineHost.PressKey(KeyCode.Mouse1);
			EngineHost.Step(3);
			Shows(string.Empty);
			Assert.False(Button(CommandType.Use).IsSelected);

			ClickItem("cmd_chest_1");
			Verb(CommandType.Open);
			Done("You open the chest.");
		}

		/// <summary>
		/// Double-clicking the door leads to Room2. There, examining the ground gives a message
		/// that holds the queue open, so the handler stays busy and the Examine button stays
		/// disabled.
		/// </summary>
		[Fact]
		public void WhileActionsRunCommandsAndHotkeysAreBlockedAndEscIsSwallowed()
		{
			Scenes.NewGame();
			DoubleClickItem("door_1");
			Scenes.StepUntil(() => Scenes.In("Room2") && Scenes.CommandHandlerIdle());
			Verb(CommandType.Examine);
			EngineHost.Click(GameObject.Find("Ground"));
			Shows("The corridor is narrow.");
			EngineHost.Step(10);
			Assert.False(Scenes.CommandHandlerIdle());
			Assert.True(Button(CommandType.Examine).IsDisabled);

			Verb(CommandType.Examine);
			Assert.False(Button(CommandType.Examine).IsSelected);
			// Posting the selection event bypasses the disabled button. The ground click after it
			// must still start no command, which the unchanged text checked below confirms.
			EventManager.Instance.Post(new CommandSelectedEvent(CommandType.Examine, true));
			EngineHost.Step(2);
			EngineHost.Click(GameObject.Find("Ground"));
			bool escMenu = false;
			Callback probe = () => escMenu = true;
			// The probe records whether Escape would open the escape menu. It is removed straight
			// after, so it cannot affect later tests that share the game.
			GuiManager.Instance.AddHandler(GuiMessages.ShowEscMenu, probe);
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.Step(3);
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowEscMenu, probe);
			Assert.False(escMenu);
			EngineHost.PressKey(KeyCode.Backspace);
			// After Backspace, 90 frames pass with the room and the text unchanged, so the back
			// key is blocked while actions run.
			EngineHost.Step(90);
			Assert.True(Scenes.In("Room2"));
			Assert.Equal("The corridor is narrow.", Text);

			// The "more" hotkey still passes and continues the queue; then the back key works again.
			EngineHost.PressKey(KeyCode.Space);
			Done("Something drips in the dark.");
			EngineHost.PressKey(KeyCode.Backspace);
			Scenes.StepUntil(() => Scenes.In("Room1") && Scenes.CommandHandlerIdle());
		}

		#endregion

		#region J18-J22 The verbs

		/// <summary>
		/// The key has its own Examine text; for the chest the description shows instead.
		/// </summary>
		[Fact]
		public void ExamineShowsTheInteractionElseTheDescription()
		{
			Scenes.NewGame();
			Run(CommandType.Examine, "cmd_key_1", "The brass key glints in the light.");
			Run(CommandType.Examine, "cmd_chest_1", "A wooden chest.");
		}

		[Fact]
		public void TakeAddsToTheInventoryAndHidesOrSaysNo()
		{
			Scenes.NewGame();
			Run(CommandType.Take, "cmd_key_1", "You take the brass key.");
			Assert.NotNull(InventoryManager.Instance.GetInventoryItem("cmd_key_1"));
			// Alpha 0 is how the taken key is hidden in the room.
			Assert.Equal(0f, ItemManager.Instance.GetInstanceData("cmd_key_1").Alpha);

			// The owned key, selected as the inventory selects it.
			Verb(CommandType.Take);
			// Posting ItemSelectedEvent chooses the key the way the inventory does, without
			// clicking any graphic.
			EventManager.Instance.Post(new ItemSelectedEvent("cmd_key_1"));
			Done("You can't take something you already own");

			Run(CommandType.Take, "cmd_statue_1", "You can't take Olaf.");
		}

		/// <summary>
		/// Each row gives the primary, the noun shown in the prompt, the secondary and the expected
		/// message. The end comments name the lookup rule the row exercises, from an interaction
		/// keyed by the primary's ID down to def_useno when nothing matches.
		/// </summary>
		[Theory]
		[InlineData("cmd_key_1", "the brass key", "cmd_chest_1", "The brass key does not fit the chest.")]         // by the primary's id
		[InlineData("cmd_key_1", "the brass key", "cmd_apple_1", "You push the brass key into the apple.")]       // inverse allowed
		[InlineData("cmd_apple_1", "the apple", "cmd_chest_1", "You leave the apple on the chest.")]              // by type
		[InlineData("cmd_statue_1", "Olaf", "cmd_chest_1", "Olaf bounces off the chest.")]                        // anyitem
		[InlineData("cmd_key_1", "the brass key", "cmd_statue_1", "You scratch a mark into the hall with the brass key.")] // the scene
		[InlineData("cmd_apple_1", "the apple", "cmd_statue_1", "Olaf sniffs the apple.")]                        // inverse only
		[InlineData("cmd_statue_1", "Olaf", "cmd_apple_1", "Nothing happens.")]                                   // def_useno
		public void UseFindsTheInteractionInOrder(string primary, string noun, string secondary, string text)
		{
			Scenes.NewGame();
			Verb(CommandType.Use);
			ClickItem(primary);
			Shows("Use " + noun + " on what?");
			// While the second target is awaited no action runs, so the handler is already idle.
			Assert.True(Scenes.CommandHandlerIdle());
			ClickItem(secondary);
			Done(text);
		}

		/// <summary>
		/// Double-clicking an item while Use is selected uses the item on itself. Choosing the item
		/// before the verb and then clicking the ground uses it on the scene.
		/// </summary>
		[Fact]
		public void UseOnSelfByDoubleClickAndItemThenUse()
		{
			Scenes.NewGame();
			Verb(CommandType.Use);
			DoubleClickItem("cmd_apple_1");
			Done("You polish the apple on your sleeve.");

			ClickItem("cmd_key_1");
			Verb(CommandType.Use);
			Shows("Use the brass key on what?");
			EngineHost.Click(GameObject.Find("Ground"));
			Done("You scratch a mark into the hall with the brass key.");
		}

		[Fact]
		public void HitRunsTheInteractionElseTheBuiltInOne()
		{
			Scenes.NewGame();
			Run(CommandType.Hit, "cmd_chest_1", "Hitting the chest does nothing.");
			// The chest has no hit text of its own, so the built-in hit plays: the camera shake
			// runs its hit animation and the hit_1 clip is loaded.
			CameraShake shake = Object.FindObjectOfType<CameraShake>();
			Assert.Same(shake.HitAnimation, shake.animation.clip);
			Assert.NotNull(SoundManager.Instance.GetLoadedClip("hit_1"));

			// The statue's own hit interaction shows its first message. The second message is left
			// waiting, which is harmless because every test begins with Scenes.NewGame.
			Verb(CommandType.Hit);
			ClickItem("cmd_statue_1");
			Shows("You hit Olaf.");
		}

		/// <summary>
		/// The order of these runs matters. Close on the chest only succeeds after Open, and the
		/// statue's Speak text changes once the chest is open.
		/// </summary>
		[Fact]
		public void OpenCloseSpeakGoEatRunTheirInteractionOrSayNo()
		{
			Scenes.NewGame();
			Run(CommandType.Speak, "cmd_statue_1", "Olaf says: open the chest.");
			Run(CommandType.Close, "cmd_chest_1", "The chest can't be closed.");
			Run(CommandType.Open, "cmd_chest_1", "You open the chest.");
			Assert.Equal("open", ItemManager.Instance.GetInstanceData("cmd_chest_1").StateID);
			Run(CommandType.Speak, "cmd_statue_1", "Olaf says: well done.");
			Run(CommandType.Close, "cmd_chest_1", "You close the chest.");
			Run(CommandType.Open, "cmd_statue_1", "Olaf can't be opened.");
			Run(CommandType.Speak, "cmd_chest_1", "The chest has nothing to say.");
			Run(CommandType.Go, "cmd_statue_1", "You can't go there.");
			Run(CommandType.Eat, "cmd_statue_1", "Olaf is not something you can eat.");
			Run(CommandType.Eat, "cmd_apple_1", "You eat the apple.");
			// The eaten apple is hidden the same way as a taken item.
			Assert.Equal(0f, ItemManager.Instance.GetInstanceData("cmd_apple_1").Alpha);
		}

		#endregion

		#region J23 Bookkeeping

		/// <summary>
		/// Worked through: Examine costs no turns, Open costs one and Eat costs two, so NumTurns
		/// ends at turns + 3. cmd_turns rises once per command that costs turns (0, then 1, then
		/// 2), not once per turn. cmd_before counts all five commands run.
		/// </summary>
		[Fact]
		public void CommandsCostTurnsTickChecklistsAndRunTheRoomsHandlers()
		{
			Scenes.NewGame();
			WELRENIX.GameData.Serializables.ChecklistProgress progress = StatManager.Instance.GetChecklistProgress("cmd_examined");
			// Removing the entry lets examining the statue tick the checklist even if an earlier
			// test already ticked it.
			if (progress != null)
			{
				progress.CheckedEntries.Remove("cmd_statue_1");
			}
			int turns = SaveSystem.Instance.NumTurns;

			// Examine costs nothing, so the room's OnTurn does not run; the checklist ticks once.
			Run(CommandType.Examine, "cmd_statue_1", "A stone statue of a king.");
			Assert.Equal(turns, SaveSystem.Instance.NumTurns);
			Assert.Equal(1, Global("cmd_before"));
			Assert.Equal(0, Global("cmd_turns"));
			Assert.Equal(1, Global("cmd_checked"));
			Run(CommandType.Examine, "cmd_key_1", "The brass key glints in the light.");
			Verb(CommandType.Examine);
			ClickItem("cmd_statue_1");
			Done("A stone statue of a king.");
			// Examining the statue a second time leaves cmd_checked at 1, because an entry that is
			// already checked does not tick again.
			Assert.Equal(1, Global("cmd_checked"));
			Assert.Contains("cmd_statue_1", StatManager.Instance.GetChecklistProgress("cmd_examined").CheckedEntries);

			Run(CommandType.Open, "cmd_chest_1", "You open the chest.");
			Assert.Equal(turns + 1, SaveSystem.Instance.NumTurns);
			Assert.Equal(1, Global("cmd_turns"));
			Run(CommandType.Eat, "cmd_apple_1", "You eat the apple.");
			Assert.Equal(turns + 3, SaveSystem.Instance.NumTurns);
			Assert.Equal(2, Global("cmd_turns"));
			Assert.Equal(5, Global("cmd_before"));
		}

		#endregion

		#region The action queue and its events

		/// <summary>
		/// A subscriber that throws on ActionQueueCompletedEvent must not stop the command state
		/// machine from receiving it. The proof is that the Examine button is enabled again
		/// afterward.
		/// </summary>
		[Fact]
		public void AHandlerThatThrowsLeavesTheEventToTheStateMachine()
		{
			Scenes.NewGame();
			EventManager.EventDelegate<ActionQueueCompletedEvent> fails = e => { throw new System.InvalidOperationException("probe"); };
			EventManager.Instance.Subscribe(fails);
			try
			{
				Run(CommandType.Examine, "cmd_statue_1", "A stone statue of a king.");
				EngineHost.Step(2);
				Assert.False(Button(CommandType.Examine).IsDisabled);
			}
			finally
			{
				// Unsubscribed in finally, so the throwing handler never outlives this test.
				EventManager.Instance.Unsubscribe(fails);
			}
		}

		/// <summary>
		/// The queue holds a fade with DelayUntilComplete, followed by a state set that needs a
		/// click. Posting ActionCompletedEvent immediately ends the delay early, so the second
		/// action runs and sets cmd_turns to 7. Stepping on afterward must not end the click wait;
		/// only the Space press does.
		/// </summary>
		[Fact]
		public void ADelayEndedEarlyLeavesALaterClickToContinueWaiting()
		{
			Scenes.NewGame();
			EventManager.Instance.Post(new QueueActionEvent(new WELRENIX.GameData.Serializables.Action[]
			{
				new WELRENIX.GameData.Serializables.UpdateAudio { Option = WELRENIX.GameData.Serializables.UpdateAudio.TrackOption.FadeOutAll, Tag = "none", Duration = 1f, DelayUntilComplete = true },
				new WELRENIX.GameData.Serializables.GlobalStateSet { Name = "cmd_turns", Value = "7", RequireClickToContinue = true },
			}.ToList()));
			EngineHost.Step(10);
			EventManager.Instance.PostImmediately(new ActionCompletedEvent());
			Scenes.StepUntil(() => Global("cmd_turns") == 7);
			EngineHost.Step(90);
			Assert.False(Scenes.CommandHandlerIdle());
			EngineHost.PressKey(KeyCode.Space);
			Scenes.StepUntil(Scenes.CommandHandlerIdle);
		}

		/// <summary>
		/// A cancel posted while nothing runs must not be kept for the next queue. Both state sets
		/// therefore run, and cmd_checked reads 1.
		/// </summary>
		[Fact]
		public void ACancelWhileNoActionsRunDropsNothingQueuedLater()
		{
			Scenes.NewGame();
			EventManager.Instance.PostImmediately(new WELRENIX.GameData.EventCancelActions());
			Scenes.Run(new WELRENIX.GameData.Serializables.GlobalStateSet { Name = "cmd_turns", Value = "1" },
				new WELRENIX.GameData.Serializables.GlobalStateSet { Name = "cmd_checked", Value = "1" });
			Assert.Equal(1, Global("cmd_checked"));
		}

		#endregion

		#region J24 Text window

		/// <summary>
		/// Hitting the statue gives two messages. The first stays, with the continue marker shown
		/// and the handler busy, until the window is clicked, and on the second run until Space is
		/// pressed. The maximized history lists messages newest first, separated by blank lines,
		/// back to the room's opening text.
		/// </summary>
		[Fact]
		public void ASecondMessageWaitsForAClickOrTheMoreKeyAndMaximizeShowsTheHistory()
		{
			Scenes.NewGame();
			Verb(CommandType.Hit);
			ClickItem("cmd_statue_1");
			Shows("You hit Olaf.");
			EngineHost.Step(30);
			Assert.Equal("You hit Olaf.", Text);
			Assert.False(Scenes.CommandHandlerIdle());
			Assert.True(Window.NormalizedState.ContinueMarkerVisible);
			EngineHost.Click(Window.gameObject);
			Done("Your hand hurts.");

			Verb(CommandType.Hit);
			ClickItem("cmd_statue_1");
			Shows("You hit Olaf.");
			EngineHost.Step(30);
			EngineHost.PressKey(KeyCode.Space);
			Done("Your hand hurts.");

			GuiManager.Instance.Post(GuiMessages.MaximizeItemText);
			EngineHost.Step(2);
			Assert.Same(Window.MaximizedState, Window.CurrentState);
			Assert.StartsWith("Your hand hurts.\n\nYou hit Olaf.\n\nYour hand hurts.\n\nYou hit Olaf.\n\nYou stand in a cold stone hall.",
				Window.MaximizedState.ScrollingLabel.text);
			GuiManager.Instance.Post(GuiMessages.MinimizeItemText);
			EngineHost.Step(2);
			Assert.Same(Window.NormalizedState, Window.CurrentState);
		}

		[Fact]
		public void TheRetroWriterWithALabelOfOneLineWritesTheNextLineInItsColour()
		{
			Scenes.NewGame();
			RetroTextWriter writer = Window.NormalizedState.RetroWriter;
			int lines = writer.NormalTextLabel.maxLineCount;
			// The label is cut to one line so that each part of the message fills its own page;
			// the old line count is kept so it can be restored.
			writer.NormalTextLabel.maxLineCount = 1;
			try
			{
				writer.TextData.CurrentMessage.AddRange(new[] { "[ff0000]A red ", "word.[-]" });
				writer.WriteNextPage();
				Scenes.StepUntil(() => !writer.WritingInProgress, 300);
				Assert.Equal("[ff0000]A red ", writer.NormalTextLabel.text);
				writer.WriteNextPage();
				Scenes.StepUntil(() => !writer.WritingInProgress, 300);
				// The second page begins with the colour tag still open at the end of the first,
				// so the word keeps its red.
				Assert.Equal("[ff0000]word.[-]", writer.NormalTextLabel.text);
			}
			finally
			{
				writer.NormalTextLabel.maxLineCount = lines;
				writer.TextData.CurrentMessage.Clear();
			}
		}

		[Fact]
		public void TheRetroWriterTypesLetterByLetter()
		{
			Scenes.NewGame();
			BooleanSetting retro = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroText");
			retro.Value = true;
			// Posting SettingsSavedEvent makes the changed setting take effect, and the 30 frames
			// give the window time to apply it.
			EventManager.Instance.PostImmediately(new SettingsSavedEvent());
			try
			{
				EngineHost.Step(30);
				string full = "The brass key glints in the light.";
				UILabel label = Window.NormalizedState.RetroWriter.NormalTextLabel;
				Verb(CommandType.Examine);
				ClickItem("cmd_key_1");
				Scenes.StepUntil(() => label.text.Length > 0);
				// A label shorter than the message that matches its start shows the text being
				// typed out over frames.
				Assert.True(label.text.Length < full.Length);
				Assert.StartsWith(label.text, full);
				Scenes.StepUntil(() => label.text == full);
				// The normal writer's label does not receive the message while the retro writer is
				// in use.
				Assert.NotEqual(full, Text);
				Scenes.StepUntil(Scenes.CommandHandlerIdle);
			}
			finally
			{
				// The setting is reset and saved again in finally, so later tests get the normal
				// writer.
				retro.Value = false;
				EventManager.Instance.PostImmediately(new SettingsSavedEvent());
				EngineHost.Step(30);
			}
		}


		[Fact]
		public void ADefaultMessageCaseThatWasNotLoadedShowsNothing()
		{
			Scenes.NewGame();
			// Only log lines written after this count are checked. A default case absent from the
			// loaded messages must log that there is nothing to display and must raise no error or
			// exception.
			int log = EngineHost.Log.Count;
			Scenes.Run("door_1", new WELRENIX.GameData.Serializables.ShowMessage { DefaultCase = "def_not_loaded" });
			Assert.Contains(EngineHost.Log.Skip(log), l => l.Contains("No messages to display"));
			Assert.DoesNotContain(EngineHost.Log.Skip(log), l => l.StartsWith("Error") || l.StartsWith("Exception"));
		}
		#endregion
	}
}
