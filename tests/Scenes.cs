// The shared scene helper: builds what the game's Unity scenes and prefabs would hold (GameObjects
// with the project's components and their inspector fields set) and registers them with the
// engine stand-in before the fixture boots. Later issues add their scenes and prefabs here.
using System;
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Input;
using WELRENIX.Main;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	public static class Scenes
	{
		/// <summary>The cutscene played in a room by the PlayCutScene action of the tests.</summary>
		public const string RoomCutscene = "Cinematic2";

		/// <summary>How long the intro's sequence plays, in seconds.</summary>
		public const float IntroLength = 3f;

		/// <summary>The cutscene, action and scene events in the order they were dispatched since the boot.</summary>
		public static readonly List<string> Events = new List<string>();

		/// <summary>Registers every scene and prefab and starts recording events; called once, before the boot.</summary>
		public static void Register()
		{
			EventManager.Instance.Subscribe<CutsceneStartedEvent>(e => Events.Add("CutsceneStarted"));
			EventManager.Instance.Subscribe<CutsceneCompletedEvent>(e => Events.Add("CutsceneCompleted"));
			EventManager.Instance.Subscribe<ActionCompletedEvent>(e => Events.Add("ActionCompleted"));
			EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(e => Events.Add("SceneChangeComplete " + e.LoadedSceneName));
			// Scene 0 stays the start's first scene; Program.Boot gives it its builder.
			EngineHost.RegisterScene(Program.FirstScene, null);

			EngineHost.RegisterScene("CinematicLogoIntro", () => Cutscene("CinematicLogoIntro", IntroLength, false));
			EngineHost.RegisterScene(RoomCutscene, () => Cutscene(RoomCutscene, 2f, true));
			EngineHost.RegisterScene("MainMenu", MainMenu);
			EngineHost.RegisterScene("GameInterface", GameInterface);
			EngineHost.RegisterScene("Room1", () => Room("Room1", Item("door_1", "closed"), CommandItems));
			EngineHost.RegisterScene("Room2", () => Room("Room2"));
		}

		#region Flows

		/// <summary>True once the named scene is loaded and no scene change or transition runs.</summary>
		public static bool In(string scene)
		{
			return Application.loadedLevelName == scene && !SceneManager.Instance.isLoading;
		}

		/// <summary>Waits for the scene change that runs, then goes to the main menu as the Esc menu does.</summary>
		public static void ToMainMenu()
		{
			StepUntil(() => !SceneManager.Instance.isLoading && Application.loadedLevelName != "CinematicLogoIntro");
			if (Application.loadedLevelName != "MainMenu")
			{
				SceneManager.Instance.LoadMainMenu();
			}
			StepUntil(() => In("MainMenu"));
		}

		/// <summary>Starts a new game from the main menu's new game dialog and waits for the first room.</summary>
		public static void NewGame(string difficulty = "Easy")
		{
			ToMainMenu();
			GuiManager.Instance.Post(GuiMessages.ShowNewGameDialog);
			EngineHost.Step();
			NewGameDialog dialog = UnityEngine.Object.FindObjectOfType<NewGameDialog>();
			EngineHost.Click((difficulty == "Easy" ? dialog.EasyCheckbox : difficulty == "Hard" ? dialog.HardCheckbox : dialog.MedCheckbox).gameObject);
			EngineHost.Click(dialog.OkButton.gameObject);
			StepUntil(() => In("Room1") && CommandHandlerIdle());
		}

		/// <summary>True while no actions are queued or running.</summary>
		public static bool CommandHandlerIdle()
		{
			return !UnityEngine.Object.FindObjectOfType<CommandHandler>().ActionsInProgress;
		}

		#endregion

		#region Scenes

		/// <summary>A cutscene scene: CutScene and one uSequencer sequence of the given length.</summary>
		public static void Cutscene(string id, float length, bool quickSkip)
		{
			GameObject root = new GameObject(id);
			CutScene cutscene = root.AddComponent<CutScene>();
			cutscene.ID = id;
			cutscene.AllowQuickSkip = quickSkip;
			cutscene.VisualDelay = 0.5f;
			GameObject sequence = Child(root, "Sequence");
			sequence.AddComponent<USSequencer>().Duration = length;
			sequence.AddComponent<USequenceAdapter>().SequenceOrder = 1;
		}

		/// <summary>The main menu: its DialogController (InGame false) with the menu's dialogs.</summary>
		public static void MainMenu()
		{
			new GameObject("MainMenu").AddComponent<WelrenixScene>().ID = string.Empty;
			GameObject root = new GameObject("UI Root (2D)");
			Dialogs(root, false);
		}

		/// <summary>The additive interface scene under "UI Root (2D)".</summary>
		public static void GameInterface()
		{
			GameObject root = new GameObject("UI Root (2D)");
			root.AddComponent<MainUIController>();
			Dialogs(root, true);
			GameObject back = Child(root, "BackButton");
			back.AddComponent<BoxCollider>();
			NguiBackButton backButton = back.AddComponent<NguiBackButton>();
			backButton.BackgroundImage = Child(back, "Background").AddComponent<UISprite>();
			backButton.Collider = back.GetComponent<BoxCollider>();
			TextWindow(root);
			CommandWindow(root);
		}

		/// <summary>A room: its WelrenixScene, the SceneCamera, the ground and the given items.</summary>
		public static GameObject Room(string id, params Action<GameObject>[] items)
		{
			GameObject root = new GameObject(id);
			root.AddComponent<WelrenixScene>().ID = id;
			Child(root, "SceneCamera").AddComponent<Camera>();
			Child(root, "Ground").AddComponent<WelrenixGround>();
			foreach (Action<GameObject> item in items)
			{
				item(root);
			}
			return root;
		}

		/// <summary>A room item: a WelrenixSceneItem with one ItemGraphic child a state.</summary>
		public static Action<GameObject> Item(string uniqueId, params string[] states)
		{
			return room =>
			{
				GameObject item = Child(room, uniqueId);
				item.AddComponent<WelrenixSceneItem>().UniqueID = uniqueId;
				foreach (string state in states)
				{
					GameObject graphic = Child(item, state);
					graphic.AddComponent<BoxCollider>();
					graphic.AddComponent<MeshRenderer>();
					graphic.AddComponent<ItemGraphic>().StateID = state;
				}
			};
		}

		#endregion

		#region Commands and the text window

		/// <summary>The items of Room1 that the verbs are tried on, and the camera's shake animation.</summary>
		public static void CommandItems(GameObject room)
		{
			Item("cmd_key_1", "default")(room);
			Item("cmd_apple_1", "default")(room);
			Item("cmd_chest_1", "closed", "open")(room);
			Item("cmd_statue_1", "default")(room);
			GameObject camera = room.GetComponentInChildren<Camera>().gameObject;
			camera.AddComponent<Animation>();
			CameraShake shake = camera.AddComponent<CameraShake>();
			shake.ObjectID = "Camera";
			shake.HitAnimation = new AnimationClip { name = "Hit" };
			shake.EarthQuake = new AnimationClip { name = "Quake" };
		}

		/// <summary>The command window: one verb button a command.</summary>
		private static void CommandWindow(GameObject root)
		{
			GameObject window = Child(root, "CommandWindow");
			window.AddComponent<CommandWindow>();
			foreach (CommandType command in new[] { CommandType.Use, CommandType.Examine, CommandType.Take, CommandType.Hit,
				CommandType.Open, CommandType.Close, CommandType.Speak, CommandType.Go, CommandType.Eat })
			{
				GameObject button = Child(window, command.ToString());
				button.AddComponent<BoxCollider>();
				button.AddComponent<WelrenixCommandButton>().Command = command;
			}
		}

		/// <summary>The text window: its controller (clicked to continue), the three box states and the two writers.</summary>
		private static void TextWindow(GameObject root)
		{
			GameObject window = Child(root, "TextWindow");
			window.AddComponent<BoxCollider>();
			TextWindowController controller = window.AddComponent<TextWindowController>();
			controller.MaximizeSound = "click";
			controller.MinimizeSound = "click";
			controller.ButtonClickSound = "click";

			GameObject normal = Child(window, "Normalized");
			TextBoxNormalized normalized = normal.AddComponent<TextBoxNormalized>();
			normalized.Parent = controller;
			normalized.MaxButton = Child(normal, "MaxButton");
			normalized.ContinueMarker = Child(normal, "ContinueMarker");
			normalized.NormalWriter = Writer<NormalTextWriter>(normal, "NormalWriter");
			normalized.RetroWriter = Writer<RetroTextWriter>(normal, "RetroWriter");
			RetroTextWriter retro = normalized.RetroWriter;
			GameObject line = Child(retro.gameObject, "TextLine");
			retro.TextLine = line.AddComponent<UILabel>();
			retro.TextLine.maxLineCount = 1;
			retro.TextLine.font = Child(retro.gameObject, "Font").AddComponent<UIFont>();
			GameObject quill = Child(retro.gameObject, "Quill");
			retro.Quill = quill.AddComponent<UISprite>();
			retro.QuillFader = quill.AddComponent<FadingWidget>();

			GameObject max = Child(window, "Maximized");
			TextBoxMaximized maximized = max.AddComponent<TextBoxMaximized>();
			maximized.Parent = controller;
			maximized.MinButton = Child(max, "MinButton");
			maximized.ScrollBar = Child(max, "ScrollBar");
			GameObject panel = Child(max, "ScrollPanel");
			panel.AddComponent<UIPanel>();
			maximized.ScrollPanel = panel.AddComponent<UIDraggablePanel>();
			maximized.ScrollFader = panel.AddComponent<PanelDisabler>();
			GameObject scrolling = Child(panel, "ScrollingLabel");
			scrolling.AddComponent<BoxCollider>();
			maximized.ScrollingLabel = scrolling.AddComponent<UILabel>();

			TextBoxHidden hidden = Child(window, "Hidden").AddComponent<TextBoxHidden>();
			hidden.Parent = controller;
			hidden.HiddenY = -100f;

			controller.NormalizedState = normalized;
			controller.MaximizedState = maximized;
			controller.HiddenState = hidden;
		}

		/// <summary>A text writer: its data, the measuring label, the faded text label (also its line) and the two markers.</summary>
		private static T Writer<T>(GameObject parent, string name) where T : TextWriter
		{
			GameObject go = Child(parent, name);
			T writer = go.AddComponent<T>();
			writer.TextData = go.AddComponent<TextWriterData>();
			writer.TextProcessor = Child(go, "TextProcessor").AddComponent<UILabel>();
			GameObject text = Child(go, "Text");
			writer.NormalTextLabel = text.AddComponent<UILabel>();
			writer.NormalTextLabel.maxLineCount = 3;
			writer.NormalTextFader = text.AddComponent<FadingWidget>();
			writer.TextLine = writer.NormalTextLabel;
			writer.MarkerMore = Child(go, "MarkerMore");
			writer.MarkerContinue = Child(go, "MarkerContinue");
			return writer;
		}

		#endregion

		#region Prefabs

		/// <summary>The DialogController of a menu or of the interface, with its dialog prefabs.</summary>
		private static void Dialogs(GameObject root, bool inGame)
		{
			DialogController controller = Child(root, "Dialogs").AddComponent<DialogController>();
			controller.InGame = inGame;
			controller.NewGamePrefab = NewGamePrefab();
			controller.SkipCutscenePrefab = SkipCutscenePrefab();
			controller.GenericMessageBoxPrefab = MessageBoxPrefab("MessageBox");
			controller.GenericSmallMessageBoxPrefab = MessageBoxPrefab("SmallMessageBox");
			controller.GenericMicroMessageBoxPrefab = MessageBoxPrefab("MicroMessageBox");
		}

		/// <summary>A message box: title, message, three buttons, the close button and the background.</summary>
		private static GameObject MessageBoxPrefab(string name)
		{
			GameObject prefab = Prefab(name);
			MessageDialog dialog = prefab.AddComponent<MessageDialog>();
			dialog.Title = Label(prefab, "Title");
			dialog.Message = Label(prefab, "Message");
			dialog.Button1Object = Button(prefab, "Button1");
			dialog.Button2Object = Button(prefab, "Button2");
			dialog.Button3Object = Button(prefab, "Button3");
			dialog.CloseButton = Child(prefab, "CloseButton");
			dialog.BackgroundTransparency = Child(prefab, "Background");
			return prefab;
		}

		private static GameObject NewGamePrefab()
		{
			GameObject prefab = Prefab("NewGameDialog");
			NewGameDialog dialog = prefab.AddComponent<NewGameDialog>();
			dialog.Title = Label(prefab, "Title");
			dialog.Message = Label(prefab, "Message");
			dialog.OkButton = Button(prefab, "OkButton");
			dialog.CancelButton = Button(prefab, "CancelButton");
			dialog.EasyCheckbox = Checkbox(prefab, "EasyCheckbox");
			dialog.EasyMessage = "Easy";
			dialog.MedCheckbox = Checkbox(prefab, "MedCheckbox");
			dialog.MedMessage = "Medium";
			dialog.HardCheckbox = Checkbox(prefab, "HardCheckbox");
			dialog.HardMessage = "Hard";
			dialog.TutorialCheckbox = Checkbox(prefab, "TutorialCheckbox");
			foreach (NguiCheckbox box in prefab.GetComponentsInChildren<NguiCheckbox>())
			{
				if (box.name != "TutorialCheckbox")
				{
					box.CheckBox.radioButtonRoot = prefab.transform;
				}
			}
			return prefab;
		}

		private static GameObject SkipCutscenePrefab()
		{
			GameObject prefab = Prefab("SkipCutsceneDialog");
			prefab.AddComponent<SkipCutsceneDialog>().SkipButton = Button(prefab, "SkipButton");
			return prefab;
		}

		#endregion

		#region Building blocks

		/// <summary>A prefab asset: never active, only copied by Instantiate.</summary>
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name);
			EngineHost.RegisterPrefab("Tests/" + name, prefab);
			return prefab;
		}

		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		public static NguiLabel Label(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			NguiLabel label = go.AddComponent<NguiLabel>();
			label.Label = go.AddComponent<UILabel>();
			return label;
		}

		public static NguiButton Button(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<BoxCollider>();
			NguiButton button = go.AddComponent<NguiButton>();
			button.Label = go.AddComponent<UILabel>();
			return button;
		}

		public static NguiCheckbox Checkbox(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			NguiCheckbox box = go.AddComponent<NguiCheckbox>();
			box.CheckBox = go.AddComponent<UICheckbox>();
			box.CheckBox.eventReceiver = go;
			box.CheckBox.startsChecked = false;
			box.Label = go.AddComponent<UILabel>();
			return box;
		}

		/// <summary>Steps frames until the condition holds; fails after max frames.</summary>
		public static void StepUntil(Func<bool> condition, int max = 2000)
		{
			for (int i = 0; i < max; i++)
			{
				if (condition())
				{
					return;
				}
				EngineHost.Step();
			}
			System.IO.File.WriteAllLines("/tmp/t/log.txt", System.Linq.Enumerable.Concat(Events, System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost"))));
			throw new TimeoutException("The condition did not hold within " + max + " frames. Scene " + Application.loadedLevelName
				+ ", log:\n" + string.Join("\n", System.Linq.Enumerable.TakeLast(System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost")), 30)));
		}

		#endregion
	}
}
