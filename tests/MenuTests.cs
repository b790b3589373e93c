/*
 * These tests drive the menus as a player would: keys and clicks go through EngineHost, and
 * Scenes.StepUntil steps frames until a condition holds or its step limit runs out. They cover the
 * Esc menu, the shutdown dialog, the return to the main menu, and dialogs and GUI messages raised
 * by data actions on the sign item. The helpers at the end open the Esc menu, find a message box
 * by its title and run a verb on the sign. Event handlers and test objects are removed before each
 * test ends, because every test in the collection shares one running game.
 */
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Save;
using Xunit;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	/// <summary>
	/// The Esc menu, the shutdown dialog, the return to the main menu and the dialogs the data shows.
	/// </summary>
	[Collection("Game")]
	public class MenuTests
	{
		/// <summary>
		/// The BootedGame argument only makes xUnit boot the shared game first; nothing is stored.
		/// </summary>
		public MenuTests(BootedGame game)
		{
		}

		#region J11 Esc menu

		[Fact]
		public void EscClosesAnOpenDialogFirstThenOpensTheEscMenuWhichReturnCloses()
		{
			Scenes.NewGame();
			// A message dialog is opened first so the next Escape has a dialog to close.
			DialogController.Instance.ShowMessageDialog("NOTE", "A note.", "ok");
			EngineHost.Step();
			Assert.NotNull(Object.FindObjectOfType<MessageDialog>());

			EngineHost.PressKey(KeyCode.Escape);
			Scenes.StepUntil(() => Object.FindObjectOfType<MessageDialog>() == null, 200);
			// One Escape does one thing: it closes the top dialog and does not also open the Esc
			// menu.
			Assert.Null(Object.FindObjectOfType<EscMenuDialog>());

			EscMenuDialog menu = OpenEscMenu();
			int closing = 0;
			EventManager.EventDelegate<EscMenuClosing> onClosing = e => closing++;
			// The handler is removed before the assertion, so the counter cannot change after this
			// test and a later event cannot reach a stale closure.
			EventManager.Instance.Subscribe(onClosing);
			EngineHost.Click(menu.ReturnButton.gameObject);
			Scenes.StepUntil(() => Object.FindObjectOfType<EscMenuDialog>() == null, 200);
			EventManager.Instance.Unsubscribe(onClosing);
			Assert.Equal(1, closing);
		}

		[Fact]
		public void EscMenuSettingsHidesTheMenuAndOpensTheOptions()
		{
			Scenes.NewGame();
			EscMenuDialog menu = OpenEscMenu();
			EngineHost.Click(menu.SettingsButton.gameObject);
			// Settings leaves the menu closing, and its buttons are disabled at once, before the
			// menu is gone.
			Assert.Equal(WelrenixButton.ButtonMode.Disabled, menu.ReturnButton.Mode);
			Assert.NotNull(Object.FindObjectOfType<OptionsWindow>());
			// The test waits for the menu to close fully so no later test finds it.
			Scenes.StepUntil(() => Object.FindObjectOfType<EscMenuDialog>() == null, 200);
		}

		[Fact]
		public void EscMenuMenuAsksWhenTheGameIsDirtyThenReturnsToTheMainMenu()
		{
			Scenes.NewGame();
			// Counting a turn marks the save dirty, which is what makes Menu ask before it leaves.
			SaveSystem.Instance.UpdateTurnCount(1);
			Assert.True(SaveSystem.Instance.IsSaveDirty);

			EscMenuDialog menu = OpenEscMenu();
			EngineHost.Click(menu.MenuButton.gameObject);
			MessageDialog ask = Dialog("MENU");
			Assert.Equal("OK", ask.Button2Object.Text);
			// Button2Object is the confirming button, whose text was checked just above.
			EngineHost.Click(ask.Button2Object.gameObject);
			Scenes.StepUntil(() => Scenes.In("MainMenu"));
			// Back in the main menu, the in-game UI controller no longer exists.
			Assert.Null(Object.FindObjectOfType<MainUIController>());
		}

		[Fact]
		public void EscMenuQuitAsksThenQuitsThePlayer()
		{
			Scenes.NewGame();
			// QuitCounter lets the test see the player's quit message without ending the run.
			QuitCounter counter = new GameObject("QuitCounter").AddComponent<QuitCounter>();
			EscMenuDialog menu = OpenEscMenu();
			EngineHost.Click(menu.QuitButton.gameObject);
			// A clean game gets the small confirmation.
			MessageDialog ask = Dialog("QUIT");
			Assert.Equal("SmallMessageBox(Clone)", ask.name);
			// Five steps with the box open show that the question alone does not quit.
			EngineHost.Step(5);
			Assert.Equal(0, counter.Count);

			EngineHost.Click(ask.Button2Object.gameObject);
			EngineHost.Step();
			// The quit message arrives one step after the confirmation.
			Assert.Equal(1, counter.Count);
			Object.Destroy(counter.gameObject);
		}

		[Fact]
		public void EscRunsTheDialogsOwnEscapeReactionThenClosesIt()
		{
			Scenes.NewGame();
			// Count is static and shared by every instance and every run of this test, so it
			// starts from zero.
			EscCountingDialog.Count = 0;
			EscCountingDialog below = new GameObject("EscCountingDialogBelow").AddComponent<EscCountingDialog>();
			// The second dialog is created last, so it is the one left on top.
			EscCountingDialog dialog = new GameObject("EscCountingDialog").AddComponent<EscCountingDialog>();
			EngineHost.Step();
			// The dialog below closes first; its Escape entry goes with it.
			below.Hide();
			// A destroyed Unity object compares equal to null, so this waits until the lower
			// dialog is really gone.
			Scenes.StepUntil(() => below == null, 200);
			EngineHost.PressKey(KeyCode.Escape);
			Scenes.StepUntil(() => dialog == null, 200);
			// A count of one shows that Escape reached only the remaining dialog, not the closed
			// one below it.
			Assert.Equal(1, EscCountingDialog.Count);

			EscMenuDialog menu = OpenEscMenu();
			// Opening the Esc menu afterwards does not call EscPressed again, since no counting
			// dialog is left.
			Assert.Equal(1, EscCountingDialog.Count);
			EngineHost.Click(menu.ReturnButton.gameObject);
			Scenes.StepUntil(() => Object.FindObjectOfType<EscMenuDialog>() == null, 200);
		}

		/// <summary>A dialog with its own Escape reaction.</summary>
		private class EscCountingDialog : DialogBase
		{
			public static int Count;

			protected override void EscPressed()
			{
				// Only counts; the test checks separately that the dialog still closes after
				// Escape.
				Count++;
			}
		}

		#endregion

		#region J12 Shutdown

		[Fact]
		public void ShutDownSavesTheStatsAndItsButtonAsksWhenDirtyThenQuits()
		{
			Scenes.NewGame();
			SaveSystem.Instance.UpdateTurnCount(1);
			QuitCounter counter = new GameObject("QuitCounter").AddComponent<QuitCounter>();
			// Lines logged before are counted first, so the next check sees exactly one new stats
			// save.
			int saves = EngineHost.Log.Count(l => l.Contains("Saving stats to"));

			GuiManager.Instance.Post(GuiMessages.ShowShutDownDialog);
			// The stats are saved while the message is posted, before any frame runs.
			Assert.Equal(saves + 1, EngineHost.Log.Count(l => l.Contains("Saving stats to")));
			// The dialog itself shows up only after a step.
			EngineHost.Step();
			GameShutdownDialog dialog = Object.FindObjectOfType<GameShutdownDialog>();
			Assert.NotNull(dialog);

			EngineHost.Click(dialog.ShutDownButton.gameObject);
			// The turn counted earlier makes the game dirty, so Shut Down asks before it quits.
			MessageDialog ask = Dialog("QUIT");
			Assert.Equal(0, counter.Count);
			EngineHost.Click(ask.Button2Object.gameObject);
			EngineHost.Step();
			Assert.Equal(1, counter.Count);
			Scenes.StepUntil(() => Object.FindObjectOfType<GameShutdownDialog>() == null, 200);
			Object.Destroy(counter.gameObject);
		}

		#endregion

		#region J13 Main menu

		[Fact]
		public void LoadMainMenuUnloadsTheGameOnceAndClearsTheSaveData()
		{
			Scenes.NewGame();
			int unloading = 0;
			EventManager.EventDelegate<GameUnloading> onUnloading = e => unloading++;
			EventManager.Instance.Subscribe(onUnloading);

			// The GameUnloading event is raised during this call, so it is counted before any
			// step.
			SceneManager.Instance.LoadMainMenu();
			// A second call while the first change runs is ignored.
			SceneManager.Instance.LoadMainMenu();
			EventManager.Instance.Unsubscribe(onUnloading);
			Assert.Equal(1, unloading);
			// The save data is cleared at once by the first call.
			Assert.Null(SaveSystem.Instance.Data);

			Scenes.StepUntil(() => Scenes.In("MainMenu"));
			Assert.Null(Object.FindObjectOfType<MainUIController>());
			// The DialogController stays through the change, and in the main menu it reports
			// InGame as false.
			Assert.False(Object.FindObjectOfType<DialogController>().InGame);
		}

		#endregion

		#region J38 Dialogs from the data

		[Fact]
		public void ShowMessageDialogShowsASmallTitledBoxAndHoldsTheActionsUntilAButtonIsPressed()
		{
			Scenes.NewGame();
			// The Open interaction of the sign holds the ShowMessageDialog action this test
			// checks.
			RunCommand(CommandType.Open);
			MessageDialog box = Dialog("The sign");
			Assert.Equal("SmallMessageBox(Clone)", box.name);
			Assert.Equal("Read the notice?", box.Message.Text);
			Assert.Equal("YES", box.Button2Object.Text);
			Assert.False(box.Button3Object.gameObject.activeSelf);
			// The box has only the one button: the third button and the close button are hidden.
			Assert.False(box.CloseButton.activeSelf);

			EngineHost.Step(60);
			// After a second with no click the state is still "false", so the actions after the
			// dialog are held until a button is pressed.
			Assert.Equal("false", GlobalStateValue("dlg_sign_read"));
			Assert.False(Scenes.CommandHandlerIdle());

			EngineHost.Click(box.Button2Object.gameObject);
			Scenes.StepUntil(() => Scenes.CommandHandlerIdle(), 300);
			// Only after the click does the queue drain and set the state to "true".
			Assert.Equal("true", GlobalStateValue("dlg_sign_read"));
		}

		[Fact]
		public void ShowMessageDialogNamesTheStateTheItemHasAtEachRun()
		{
			Scenes.NewGame();
			ShowMessageDialog action = new ShowMessageDialog { Title = "The #1", Message = "Knock on the #1?", Type = "ok" };
			// The same action object runs twice on door_1, so the title and message are filled in
			// at each run, not when the action is built.
			Scenes.Run("door_1", action);
			// Clicking Button3Object closes the first box before the state changes.
			EngineHost.Click(Dialog("The door").Button3Object.gameObject);
			Scenes.Run(new ChangeState("door_1", "open", 0f));
			Scenes.Run("door_1", action);
			// After the change to "open", #1 stands for the new state's name, in the title as in
			// the message.
			Assert.Equal("Knock on the open door?", Dialog("The open door").Message.Text);
		}

		[Fact]
		public void PostGuiMessageDeliversItsParametersWithTheInstance()
		{
			Scenes.NewGame();
			string received = null;
			// The handler joins its two parameters with "|" so one string shows both, and in which
			// order.
			Callback<string, string> handler = (a, b) => received = a + "|" + b;
			GuiManager.Instance.AddHandler("dlg_sign_spoken", handler);
			RunCommand(CommandType.Speak);
			Scenes.StepUntil(() => Scenes.CommandHandlerIdle(), 300);
			// The handler is removed so later posts of this message in other tests do not reach
			// it.
			GuiManager.Instance.RemoveHandler("dlg_sign_spoken", handler);
			Assert.Equal("read_dlg_sign_1|dlg_sign_1 aloud", received);
		}

		[Fact]
		public void AHandlerThatRemovesItselfLetsTheOthersOfItsMessageRun()
		{
			int once = 0, every = 0;
			// The variable is declared first so the lambda can refer to itself and remove itself.
			Callback onceHandler = null;
			onceHandler = () => { once++; GuiManager.Instance.RemoveHandler("test_once", onceHandler); };
			Callback everyHandler = () => every++;
			GuiManager.Instance.AddHandler("test_once", onceHandler);
			// everyHandler is added after onceHandler, so the first post shows that a removal
			// during dispatch does not skip the handler after it.
			GuiManager.Instance.AddHandler("test_once", everyHandler);
			try
			{
				GuiManager.Instance.Post("test_once");
				GuiManager.Instance.Post("test_once");
			}
			finally
			{
				GuiManager.Instance.RemoveHandler("test_once", onceHandler);
				GuiManager.Instance.RemoveHandler("test_once", everyHandler);
			}
			// The first post runs both handlers, the second only everyHandler, which gives (1, 2).
			Assert.Equal((1, 2), (once, every));
		}

		[Fact]
		public void SetUIVisibilityHidesTheNamedUIThenAllOfItThenShowsIt()
		{
			Scenes.NewGame();
			GameObject root = Object.FindObjectOfType<MainUIController>().gameObject;
			// Enumerating a Transform gives only its direct children, so both objects must sit
			// directly under the UI root.
			GameObject back = root.transform.Cast<Transform>().First(t => t.name == "BackButton").gameObject;
			GameObject dialogs = root.transform.Cast<Transform>().First(t => t.name == "Dialogs").gameObject;

			RunCommand(CommandType.Close);
			// The Close interaction runs in stages: first the back button hides while the Dialogs
			// object is still shown.
			Scenes.StepUntil(() => !back.activeSelf, 100);
			Assert.True(dialogs.activeSelf);
			Scenes.StepUntil(() => !dialogs.activeSelf, 100);
			// When all the UI is hidden, the root object stays active.
			Assert.True(root.activeSelf);
			// The last stage shows both again.
			Scenes.StepUntil(() => back.activeSelf, 100);
			Assert.True(dialogs.activeSelf);
		}

		[Fact]
		public void TheHideKeyHidesTheInterfaceAndAMessageShowsTheTextBoxForItsTime()
		{
			Scenes.NewGame();
			SGMainUI ui = Object.FindObjectOfType<SGMainUI>();
			UIPanel[] box = ui.textBox.GetComponentsInChildren<UIPanel>();
			// box holds the text box's panels and rest every other panel of the main UI, so the
			// two can be checked apart.
			UIPanel[] rest = ui.GetComponentsInChildren<UIPanel>().Except(box).ToArray();
			EngineHost.PressKey(KeyCode.H);
			EngineHost.Step();
			// The hide key disables the panels' components and keeps their GameObjects active.
			Assert.All(box.Concat(rest), panel => Assert.False(panel.enabled));

			// The box shows while the message is written and for five seconds after it.
			Scenes.Command(CommandType.Examine, Scenes.Graphic("door_1"));
			// The text is written as soon as the Examine command runs.
			Assert.NotEqual(string.Empty, ui.textBox.GetComponent<TextWindowController>().NormalizedState.NormalWriter.NormalTextLabel.text);
			// Four seconds in, the box is still shown and the rest of the UI stays hidden.
			EngineHost.Step(4 * 60);
			Assert.All(box, panel => Assert.True(panel.enabled));
			Assert.All(rest, panel => Assert.False(panel.enabled));
			// Within two more seconds the box hides again, and the message never brings back the
			// rest of the UI.
			Scenes.StepUntil(() => !box[0].enabled, 120);
			Assert.All(rest, panel => Assert.False(panel.enabled));

			EngineHost.PressKey(KeyCode.H);
			EngineHost.Step();
			// A second press of the hide key brings back every panel.
			Assert.All(box.Concat(rest), panel => Assert.True(panel.enabled));
		}

		[Fact]
		public void TextBlockWindowPagesThroughItsPageFile()
		{
			Scenes.ToMainMenu();
			GameObject menuRoot = GameObject.Find("UI Root (2D)");
			// NGUITools.AddChild makes the prefab a child of the menu's UI root, where the window
			// can lay itself out.
			TextBlockWindow window = NGUITools.AddChild(menuRoot, Scenes.TextBlockWindowPrefab("HelpPages")).GetComponent<TextBlockWindow>();
			EngineHost.Step();
			// The counter shows the page file has three pages; on the first page Previous is
			// disabled.
			Assert.Equal("1/3", window.PageCounterLabel.Text);
			Assert.Equal("Choose a command, then click on what it is for.", window.TextBlocks[0].Text);
			Assert.Equal(WelrenixButton.ButtonMode.Disabled, window.PreviousPageButton.Mode);

			EngineHost.Click(window.NextPageButton.gameObject);
			Assert.Equal("2/3", window.PageCounterLabel.Text);
			Assert.Equal("Light a new one before the old one goes out.", window.TextBlocks[1].Text);
			Assert.Equal(WelrenixButton.ButtonMode.Enabled, window.PreviousPageButton.Mode);

			EngineHost.Step(61);
			EngineHost.Click(window.NextPageButton.gameObject);
			Assert.Equal("3/3", window.PageCounterLabel.Text);
			// On the last page Next is disabled.
			Assert.Equal(WelrenixButton.ButtonMode.Disabled, window.NextPageButton.Mode);

			EngineHost.Click(window.PreviousPageButton.gameObject);
			Assert.Equal("2/3", window.PageCounterLabel.Text);
			Object.Destroy(window.gameObject);
		}

		#endregion

		#region Helpers

		/// <summary>Presses Esc in the room and waits for the Esc menu.</summary>
		private static EscMenuDialog OpenEscMenu()
		{
			// The game must be in a room with no dialog open, or Escape closes that dialog
			// instead.
			EngineHost.PressKey(KeyCode.Escape);
			Scenes.StepUntil(() => Object.FindObjectOfType<EscMenuDialog>() != null, 100);
			// One more step lets the menu start before its buttons are clicked.
			EngineHost.Step();
			return Object.FindObjectOfType<EscMenuDialog>();
		}

		/// <summary>Waits for the message box with that title.</summary>
		private static MessageDialog Dialog(string title)
		{
			// Some message dialogs have no title label, so it is checked for null before its text
			// is compared.
			Scenes.StepUntil(() => Object.FindObjectsOfType<MessageDialog>().Any(d => d.Title != null && d.Title.Text == title), 100);
			EngineHost.Step();
			return Object.FindObjectsOfType<MessageDialog>().First(d => d.Title.Text == title);
		}

		/// <summary>Selects the command as a verb button does, clicks the sign and waits until its actions are queued.</summary>
		private static void RunCommand(CommandType command)
		{
			// The true flag is passed as a verb button passes it.
			EventManager.Instance.Post(new CommandSelectedEvent(command, true));
			EngineHost.Step();
			// The sign is the graphic whose parent item has Scenes.DialogSign as its UniqueID.
			ItemGraphic sign = Object.FindObjectsOfType<ItemGraphic>().First(g => g.Parent != null && g.Parent.UniqueID == Scenes.DialogSign);
			bool queued = false;
			EventManager.EventDelegate<QueueActionEvent> onQueued = e => queued = true;
			EventManager.Instance.Subscribe(onQueued);
			EngineHost.Click(sign.gameObject);
			// This returns once the actions are queued, which may be before they have run.
			Scenes.StepUntil(() => queued, 100);
			EventManager.Instance.Unsubscribe(onQueued);
		}

		private static string GlobalStateValue(string name)
		{
			GlobalState state;
			// Returns null for a state the save does not hold, so the tests can tell a missing
			// state from "false".
			return SaveSystem.Instance.Data.GlobalStateData.TryGetValue(name, out state) ? state.Value : null;
		}

		/// <summary>Counts the OnApplicationQuit messages the player sends.</summary>
		private class QuitCounter : MonoBehaviour
		{
			/// <summary>
			/// Public so the tests can read it; each OnApplicationQuit adds one.
			/// </summary>
			public int Count;

			private void OnApplicationQuit()
			{
				Count++;
			}
		}

		#endregion
	}
}
