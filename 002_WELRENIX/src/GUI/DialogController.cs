/*
 * Opens the game's dialogs. It listens for GUI message keys on GuiManager and, for each one,
 * instantiates the matching prefab as a child of its own object and configures the component it
 * creates. AddMessageHandlers and RemoveMessageHandlers register and drop the same eleven message
 * handlers and four EventManager subscriptions, so the two lists must stay in step. Cutscene and
 * transition events set two flags that OnEscPressed reads, so the Esc key opens the Esc menu only
 * outside those states. Instances with InGame set also register an Esc handler under the id
 * "dialogController" on awake and pop it on destroy.
 */
using System.Collections.Generic;
using WELRENIX.Input;
using WELRENIX.Input.Keyboard;
using UnityEngine;
using WELRENIX.Save;
using WELRENIX.EventSystem;
using WELRENIX.Main;
using WELRENIX.TransitionSystem;
using WELRENIX.GUI.Windows;

namespace WELRENIX.GUI
{
	/// <summary>
	/// Dialog controller.
	/// </summary>
	public class DialogController : GuiWindow
	{
		#region Vars

		// Prefabs
		public bool InGame = false;
		/// <summary>
		/// Each prefab is instantiated under this object by its matching Show method, and DoDestroy
		/// clears them all.
		/// </summary>
		public GameObject LoadSavePrefab = null;
		public GameObject GenericMessageBoxPrefab = null;
		public GameObject GenericSmallMessageBoxPrefab = null;
		public GameObject GenericMicroMessageBoxPrefab = null;
		public GameObject OptionsPrefab = null;
		public GameObject NewGamePrefab = null;
		public GameObject PressKeyPrefab = null;
		public GameObject GameShutDownPrefab = null;
		public GameObject EscDialogPrefab = null;
		public GameObject GameOverPrefab = null;
		public GameObject SkipCutscenePrefab = null;

		// Working variables
		private bool m_inCutscene = false;
		/// <summary>
		/// The cutscene and transition event handlers set and clear this flag and m_inCutscene;
		/// while either is true, OnEscPressed does not post ShowEscMenu.
		/// </summary>
		private bool m_inTransition = false;

		#endregion Vars

		#region Singleton

		/// <summary>
		/// Cached on the first access to Instance, by looking the component up through
		/// GameController rather than by this object registering itself.
		/// </summary>
		private static DialogController m_instance = null;

		public static DialogController Instance
		{
			get
			{
				if (null == m_instance) m_instance = GameController.Instance.GetObject<DialogController>();
				return m_instance;
			}
		}
		#endregion Singleton

		#region Base Functions

		/// <summary>
		/// Only in-game instances take part in Esc handling; with InGame false, no handler is added
		/// here or re-added in OnEscPressed.
		/// </summary>
		protected override void DoAwake()
		{
			base.DoAwake();

			if (InGame) InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler("dialogController", OnEscPressed);
		}

		/// <summary>
		/// These four handlers only flip the flags, and they are subscribed in AddMessageHandlers,
		/// so the flags track events only while those subscriptions are live.
		/// </summary>
		private void OnCutSceneStarted(CutsceneStartedEvent theEvent)
		{
			m_inCutscene = true;
		}

		private void OnCutSceneCompleted(CutsceneCompletedEvent theEvent)
		{
			m_inCutscene = false;
		}

		private void OnTransitionStarted(TransitionStartedEvent theEvent)
		{
			m_inTransition = true;
		}

		private void OnTransitionCompleted(TransitionCompleteEvent theEvent)
		{
			m_inTransition = false;
		}

		/// <summary>
		/// Drops the prefab references and removes this controller's Esc registration; the null
		/// check lets teardown go on when InputManager returns no EscHandler.
		/// </summary>
		protected override void DoDestroy()
		{
			base.DoDestroy();

			LoadSavePrefab = null;
			GenericMessageBoxPrefab = null;
			GenericSmallMessageBoxPrefab = null;
			GenericMicroMessageBoxPrefab = null;
			OptionsPrefab = null;
			NewGamePrefab = null;
			PressKeyPrefab = null;
			GameShutDownPrefab = null;
			EscDialogPrefab = null;
			GameOverPrefab = null;
			SkipCutscenePrefab = null;

			EscHandler escIh = InputManager.Instance.GetInputHandler<EscHandler>();
			if (escIh != null) escIh.PopIfLastId("dialogController");
		}

		/// <summary>
		/// Binds each message key to one Show method; the ShowMessageBox key uses the generic
		/// three-string form so the posted title, message and type reach ShowMessageDialog(string,
		/// string, string).
		/// </summary>
		protected override void AddMessageHandlers()
		{
			base.AddMessageHandlers();
			GuiManager.Instance.AddHandler( GuiMessages.ShowNewGameDialog, ShowNewGameDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowLoadDialog, ShowLoadDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowSaveDialog, ShowSaveDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowSaveLoadDialog, ShowSaveAndLoadDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowOptionsDialog, ShowOptionsDialog );
			GuiManager.Instance.AddHandler<string, string, string>( GuiMessages.ShowMessageBox, ShowMessageDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowShutDownDialog, ShowShutDownDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowEscMenu, ShowEscDialog );
			GuiManager.Instance.AddHandler( GuiMessages.ShowTutorial, OnShowTutorial );
			GuiManager.Instance.AddHandler( GuiMessages.ShowGameOverDialog, OnShowGameOver );
			GuiManager.Instance.AddHandler( GuiMessages.ShowSkipCutsceneDialog, OnShowSkipDialog );

			EventManager.Instance.Subscribe<CutsceneStartedEvent>(OnCutSceneStarted);
			EventManager.Instance.Subscribe<CutsceneCompletedEvent>(OnCutSceneCompleted);
			EventManager.Instance.Subscribe<TransitionStartedEvent>(OnTransitionStarted);
			EventManager.Instance.Subscribe<TransitionCompleteEvent>(OnTransitionCompleted);

		}

		/// <summary>
		/// Mirrors AddMessageHandlers one for one, and the generic form on the ShowMessageBox line
		/// has to match the one used when adding.
		/// </summary>
		protected override void RemoveMessageHandlers()
		{
			base.RemoveMessageHandlers();
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowNewGameDialog, ShowNewGameDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowLoadDialog, ShowLoadDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowSaveDialog, ShowSaveDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowSaveLoadDialog, ShowSaveAndLoadDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowOptionsDialog, ShowOptionsDialog );
			GuiManager.Instance.RemoveHandler<string, string, string>(GuiMessages.ShowMessageBox, ShowMessageDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowShutDownDialog, ShowShutDownDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowEscMenu, ShowEscDialog );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowTutorial, OnShowTutorial );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowGameOverDialog, OnShowGameOver );
			GuiManager.Instance.RemoveHandler(GuiMessages.ShowSkipCutsceneDialog, OnShowSkipDialog );

			EventManager.Instance.Unsubscribe<CutsceneStartedEvent>(OnCutSceneStarted);
			EventManager.Instance.Unsubscribe<CutsceneCompletedEvent>(OnCutSceneCompleted);
			EventManager.Instance.Unsubscribe<TransitionStartedEvent>(OnTransitionStarted);
			EventManager.Instance.Unsubscribe<TransitionCompleteEvent>(OnTransitionCompleted);
		}

		#endregion Base Functions

		#region Member functions

		/// <summary>
		/// Shows generic message box with title, message and type.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="message"></param>
		/// <param name="type"></param>
		public void ShowMessageDialog(string title, string message, string type)
		{
			// Defaults are no callbacks, empty button texts so the prefab's own labels stay,
			// background and close button shown, and actions not paused.
			ShowMessageDialog( title, message, type, null, null, string.Empty, string.Empty, true, true, false );
		}

		/// <summary>
		/// Shows genreric message box with custom callbacks for buttons.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="message"></param>
		/// <param name="type"></param>
		/// <param name="Button1Callback"></param>
		/// <param name="Button2Callback"></param>
		public void ShowMessageDialog(string title, string message, string type, Callback Button1Callback, Callback Button2Callback)
		{
			// Uses the same defaults as the three-argument form, but with the caller's button
			// callbacks.
			ShowMessageDialog( title, message, type, Button1Callback, Button2Callback, string.Empty, string.Empty, true, true, false );
		}

		/// <summary>
		/// Shows generic message box with callbacks and button text.
		/// </summary>
		/// <param name="title"></param>
		/// <param name="message"></param>
		/// <param name="type"></param>
		/// <param name="OnButton1"></param>
		/// <param name="OnButton2"></param>
		/// <param name="Button1Text"></param>
		/// <param name="Button2Text"></param>
		public void ShowMessageDialog(string title, string message, string type, Callback OnButton1, Callback OnButton2, string Button1Text, string Button2Text, bool ShowBG, bool ShowCloseButton, bool BlockActions)
		{
			// Create dialog
			GameObject mbw = GuiManager.Instance.GuiInterface.AddChild(gameObject, GenericMessageBoxPrefab);

			// Set position
			// The dialog is centred on this object with z at -5.
			mbw.transform.localPosition = new Vector3(0, 0, -5);

			// Set message
			MessageDialog mb_msg = mbw.GetComponent<MessageDialog>();
			// Title, message and type are passed straight through; what a type string means is up
			// to MessageDialog.SetType.
			mb_msg.SetTitle(title);
			mb_msg.SetMessage(message);
			mb_msg.SetType(type);

			// Set handlers
			mb_msg.SetButton1Hander(OnButton1);
			// Callbacks are set even when null, as the shorter overloads pass them.
			mb_msg.SetButton2Hander(OnButton2);

			// Set button text
			if (Button1Text != string.Empty) mb_msg.SetButton1Text(Button1Text);
			// An empty Button2Text keeps the prefab's label, but a null text is not equal to
			// string.Empty and is passed on. Button2Text labels both button 2 and button 3, since
			// button 3 has no text parameter of its own.
			if (Button2Text != string.Empty)
			{
				mb_msg.SetButton2Text(Button2Text);
				mb_msg.SetButton3Text(Button2Text);
			}

			mb_msg.SetBGTransparencyVisible( ShowBG );
			mb_msg.SetCloseButtonVisible( ShowCloseButton );
			// Actions are paused only on request; every shorter overload passes false.
			if (BlockActions) mb_msg.PauseActions();
		}

		/// <summary>
		/// Works like the ShowMessageDialog overloads with the same defaults, but uses
		/// GenericSmallMessageBoxPrefab.
		/// </summary>
		public void ShowSmallMessageDialog(string title, string message, string type)
		{
			ShowSmallMessageDialog( title, message, type, null, null, string.Empty, string.Empty, true, true, false );
		}
		public void ShowSmallMessageDialog(string title, string message, string type, Callback Button1Callback, Callback Button2Callback)
		{
			ShowSmallMessageDialog( title, message, type, Button1Callback, Button2Callback, string.Empty, string.Empty, true, true, false );
		}
		/// <summary>
		/// Repeats the full ShowMessageDialog body and differs only in the prefab, so edits to
		/// these configuration steps need repeating in each size.
		/// </summary>
		public void ShowSmallMessageDialog(string title, string message, string type, Callback OnButton1, Callback OnButton2, string Button1Text, string Button2Text, bool ShowBG, bool ShowCloseButton, bool BlockActions)
		{
			// Create dialog
			GameObject mbw = GuiManager.Instance.GuiInterface.AddChild(gameObject, GenericSmallMessageBoxPrefab);

			// Set position
			mbw.transform.localPosition = new Vector3(0, 0, -5);

			// Set message
			MessageDialog mb_msg = mbw.GetComponent<MessageDialog>();
			mb_msg.SetTitle(title);
			mb_msg.SetMessage(message);
			mb_msg.SetType(type);

			// Set handlers
			mb_msg.SetButton1Hander(OnButton1);
			mb_msg.SetButton2Hander(OnButton2);

			// Set button text
			if (Button1Text != string.Empty) mb_msg.SetButton1Text(Button1Text);
			if (Button2Text != string.Empty)
			{
				mb_msg.SetButton2Text(Button2Text);
				mb_msg.SetButton3Text(Button2Text);
			}

			mb_msg.SetBGTransparencyVisible( ShowBG );
			mb_msg.SetCloseButtonVisible( ShowCloseButton );
			if (BlockActions) mb_msg.PauseActions();
		}

		/// <summary>
		/// Micro boxes have only this full form, so callers supply all ten arguments and use
		/// string.Empty for texts that should keep the prefab labels.
		/// </summary>
		public void ShowMicroMessageDialog(string title, string message, string type, Callback OnButton1, Callback OnButton2, string Button1Text, string Button2Text, bool ShowBG, bool ShowCloseButton, bool BlockActions)
		{
			// Create dialog
			GameObject mbw = GuiManager.Instance.GuiInterface.AddChild(gameObject, GenericMicroMessageBoxPrefab);

			// Set position
			mbw.transform.localPosition = new Vector3(0, 0, -5);

			// Set message
			MessageDialog mb_msg = mbw.GetComponent<MessageDialog>();
			mb_msg.SetTitle(title);
			mb_msg.SetMessage(message);
			mb_msg.SetType(type);

			// Set handlers
			mb_msg.SetButton1Hander(OnButton1);
			mb_msg.SetButton2Hander(OnButton2);

			// Set button text
			if (Button1Text != string.Empty) mb_msg.SetButton1Text(Button1Text);
			if (Button2Text != string.Empty)
			{
				mb_msg.SetButton2Text(Button2Text);
				mb_msg.SetButton3Text(Button2Text);
			}

			mb_msg.SetBGTransparencyVisible( ShowBG );
			mb_msg.SetCloseButtonVisible( ShowCloseButton );
			if (BlockActions) mb_msg.PauseActions();
		}

		/// <summary>
		/// Shows Options Dialog.
		/// </summary>
		public void ShowOptionsDialog()
		{
			// Instantiates the options prefab with no further configuration from here.
			GuiManager.Instance.GuiInterface.AddChild(gameObject, OptionsPrefab);
		}

		/// <summary>
		/// Shows Load/Save
		/// </summary>
		/// <param name="mode"></param>
		public void ShowLoadSaveDialog( LoadSaveWindow.DisplayMode mode )
		{
			// Shared by the three load and save messages; after the prefab is created, SwitchMode
			// applies the requested mode.
			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, LoadSavePrefab);
			LoadSaveWindow load = obj.GetComponent<LoadSaveWindow>();
			load.SwitchMode(mode);
		}

		/// <summary>
		/// Builds the keys the key-binding dialog must refuse: Escape, the ten top-row digits, the
		/// ten keypad digits, left and right arrows, both Control and both Apple keys, and both
		/// Enter keys, 29 in all. Up and down arrows are not in the list. The list is rebuilt on
		/// each call and handed, with the command and callback, to PressKeyDialog.Setup.
		/// </summary>
		public void ShowPressKeyDialog(string Command, Callback<KeyCode> KeyPressedCallback)
		{
			List<KeyCode> Reject = new List<KeyCode>();

			// ESC
			Reject.Add(KeyCode.Escape);

			// Numbers
			Reject.Add(KeyCode.Alpha0);
			Reject.Add(KeyCode.Alpha1);
			Reject.Add(KeyCode.Alpha2);
			Reject.Add(KeyCode.Alpha3);
			Reject.Add(KeyCode.Alpha4);
			Reject.Add(KeyCode.Alpha5);
			Reject.Add(KeyCode.Alpha6);
			Reject.Add(KeyCode.Alpha7);
			Reject.Add(KeyCode.Alpha8);
			Reject.Add(KeyCode.Alpha9);

			// Numpad numbers
			Reject.Add(KeyCode.Keypad1);
			Reject.Add(KeyCode.Keypad0);
			Reject.Add(KeyCode.Keypad2);
			Reject.Add(KeyCode.Keypad3);
			Reject.Add(KeyCode.Keypad4);
			Reject.Add(KeyCode.Keypad5);
			Reject.Add(KeyCode.Keypad6);
			Reject.Add(KeyCode.Keypad7);
			Reject.Add(KeyCode.Keypad8);
			Reject.Add(KeyCode.Keypad9);

			// Arrows
			Reject.Add(KeyCode.LeftArrow);
			Reject.Add(KeyCode.RightArrow);

			// Modifiers
			Reject.Add(KeyCode.LeftControl);
			Reject.Add(KeyCode.RightControl);
			Reject.Add(KeyCode.LeftApple);
			Reject.Add(KeyCode.RightApple);

			// Enter
			Reject.Add(KeyCode.KeypadEnter);
			Reject.Add(KeyCode.Return);

			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, PressKeyPrefab);
			PressKeyDialog p = obj.GetComponent<PressKeyDialog>();
			p.Setup(Command, KeyPressedCallback, Reject);
		}

		public void ShowSaveDialog()
		{
			ShowLoadSaveDialog(LoadSaveWindow.DisplayMode.saveOnly);
		}

		public void ShowLoadDialog()
		{
			ShowLoadSaveDialog(LoadSaveWindow.DisplayMode.loadOnly);
		}

		/// <summary>
		/// The combined save-and-load message maps to DisplayMode.save, while the single ones use
		/// saveOnly and loadOnly.
		/// </summary>
		public void ShowSaveAndLoadDialog()
		{
			ShowLoadSaveDialog(LoadSaveWindow.DisplayMode.save);
		}

		public void ShowNewGameDialog()
		{
			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, NewGamePrefab);
			NewGameDialog nd = obj.GetComponent<NewGameDialog>();
			// Starting the game is left to ProcessNewGame, which the dialog calls with the chosen
			// difficulty and tutorial flag.
			nd.SetOnNewGameCallback(ProcessNewGame);
		}

		public void ShowShutDownDialog()
		{
			// Stats are saved before the shutdown dialog appears.
			StatManager.Instance.SaveStats();

			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, GameShutDownPrefab);
			// SetActive(true) shows the instance even when the prefab is stored inactive; the Esc,
			// game-over and skip dialogs do the same.
			obj.SetActive( true );
		}

		public void ShowEscDialog()
		{
			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, EscDialogPrefab);
			obj.SetActive(true);
		}

		protected void ProcessNewGame( string difficulty, bool TutorialActive )
		{
			// NewGameStarting, carrying the difficulty and tutorial flag, goes out through
			// PostImmediately before EventNewGameStarted is sent with Post, whereas OnShowTutorial
			// uses Post for both.
			EventManager.Instance.PostImmediately( new NewGameStarting( difficulty, TutorialActive ) );
			EventManager.Instance.Post(new EventNewGameStarted());
		}
		#endregion

		private void OnEscPressed( string id )
		{
			// Presses delivered under other ids are ignored. For in-game instances the handler is
			// added again on each press, matching the registration in DoAwake.
			if (id == "dialogController")
			{
				if (InGame) InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler("dialogController", OnEscPressed);

				// No Esc menu opens during a cutscene or transition; the post goes back through
				// GuiManager and reaches ShowEscDialog through the handler bound in
				// AddMessageHandlers.
				if (!m_inCutscene && !m_inTransition)
				{
					GuiManager.Instance.Post(GuiMessages.ShowEscMenu);
				}
			}
		}

		private void OnShowTutorial()
		{
			// Shows no window; the ShowTutorial message starts a new game with difficulty
			// "Tutorial" and the tutorial flag set.
			EventManager.Instance.Post(new NewGameStarting("Tutorial", true));
			EventManager.Instance.Post(new EventNewGameStarted());
		}

		private void OnShowGameOver()
		{
			// The game-over and skip-cutscene dialogs are created and activated with no
			// configuration from here.
			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, GameOverPrefab);
			obj.SetActive(true);
		}

		private void OnShowSkipDialog()
		{
			GameObject obj = GuiManager.Instance.GuiInterface.AddChild(gameObject, SkipCutscenePrefab);
			obj.SetActive(true);
		}
	}
}
