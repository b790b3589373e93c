// The shared scene helper: builds what the game's Unity scenes and prefabs would hold (GameObjects
// with the project's components and their inspector fields set) and registers them with the
// engine stand-in before the fixture boots. Later issues add their scenes and prefabs here.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Menus;
using WELRENIX.Input;
using WELRENIX.Input.QuickSelect;
using WELRENIX.Main;
using WELRENIX.Utility;
using SceneManager = WELRENIX.Main.SceneManager;

namespace Tests
{
	public static class Scenes
	{
		/// <summary>The cutscene played in a room by the PlayCutScene action of the tests.</summary>
		public const string RoomCutscene = "Cinematic2";

		/// <summary>A cutscene that a key ends at once.</summary>
		public const string QuickSkipCutscene = "Cinematic3";

		/// <summary>How long the intro's sequence plays, in seconds.</summary>
		public const float IntroLength = 3f;

		/// <summary>The sign in Room1 whose interactions show dialogs, post GUI messages and hide the UI.</summary>
		public const string DialogSign = "dlg_sign_1";

		/// <summary>How many times the action queue has run empty since the boot.</summary>
		private static int s_queuesDone;

		/// <summary>The cutscene, action and scene events in the order they were dispatched since the boot.</summary>
		public static readonly List<string> Events = new List<string>();

		/// <summary>Registers every scene and prefab and starts recording events; called once, before the boot.</summary>
		public static void Register()
		{
			EventManager.Instance.Subscribe<CutsceneStartedEvent>(e => Events.Add("CutsceneStarted"));
			EventManager.Instance.Subscribe<CutsceneCompletedEvent>(e => Events.Add("CutsceneCompleted"));
			EventManager.Instance.Subscribe<ActionCompletedEvent>(e => Events.Add("ActionCompleted"));
			EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(e => Events.Add("SceneChangeComplete " + e.LoadedSceneName));
			EventManager.Instance.Subscribe<ActionQueueCompletedEvent>(e => s_queuesDone++);
			// Scene 0 stays the start's first scene; Program.Boot gives it its builder.
			EngineHost.RegisterScene(Program.FirstScene, null);

			EngineHost.RegisterScene("CinematicLogoIntro", () => Cutscene("CinematicLogoIntro", IntroLength, false));
			EngineHost.RegisterScene(RoomCutscene, () => Cutscene(RoomCutscene, 2f, false));
			EngineHost.RegisterScene(QuickSkipCutscene, () => Cutscene(QuickSkipCutscene, 2f, true));
			EngineHost.RegisterScene("MainMenu", MainMenu);
			EngineHost.RegisterScene("GameInterface", GameInterface);
			EngineHost.RegisterScene("Room1", () => Room("Room1", Item("door_1", "closed"), Item(DialogSign, "plain"), EffectItems, CommandItems));
			EngineHost.RegisterScene("Room2", () => Room("Room2"));
			EngineHost.RegisterScene(AnimationRoomId, AnimationRoom);
			RetroWipePrefab();
			RegisterTurns();
			GlowSelectionEffectPrefab();
			RegisterOptionsScenes();
		}

		#region Flows

		/// <summary>True once the named scene is loaded and no scene change or transition runs.</summary>
		public static bool In(string scene)
		{
			return Application.loadedLevelName == scene && !SceneManager.Instance.isLoading;
		}

		/// <summary>Waits for the scene change that runs, then goes to the main menu as the Esc menu does
		/// (also from a main menu that a game was left for without being unloaded).</summary>
		public static void ToMainMenu()
		{
			StepUntil(() => !SceneManager.Instance.isLoading && Application.loadedLevelName != "CinematicLogoIntro");
			if (Application.loadedLevelName != "MainMenu" || WELRENIX.Save.SaveSystem.Instance.Data != null)
			{
				// A map left open would keep its hotkey block and its Esc handler after the interface unloads.
				GuiManager.Instance.Post(GuiMessages.HideMap);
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

		/// <summary>The graphic of the item's current state: what the player clicks.</summary>
		public static GameObject Graphic(string uniqueId)
		{
			WelrenixItem item = System.Linq.Enumerable.First(UnityEngine.Object.FindObjectsOfType<WelrenixItem>(), i => i.UniqueID == uniqueId);
			return System.Linq.Enumerable.First(item.GetComponentsInChildren<ItemGraphic>(), g => g.StateID == item.CurrentState.ID).gameObject;
		}

		/// <summary>Selects the verb as its button would, clicks the target and waits until the actions it
		/// queued have run, clicking the text window whenever a message waits for it.</summary>
		public static void Command(CommandType command, GameObject target)
		{
			int done = s_queuesDone;
			EventManager.Instance.Post(new CommandSelectedEvent(command, true));
			EngineHost.Step();
			EngineHost.Click(target);
			StepUntil(() =>
			{
				// Found each frame: a hidden interface shows the window only while a message is written.
				TextWindowController window = UnityEngine.Object.FindObjectOfType<TextWindowController>();
				if (window != null && window.NormalizedState.ContinueMarkerVisible)
				{
					EngineHost.Click(window.gameObject);
				}
				return s_queuesDone > done && CommandHandlerIdle();
			});
		}

		/// <summary>Queues the actions as a script does and waits until they have run.</summary>
		public static void Run(params WELRENIX.GameData.Serializables.Action[] actions)
		{
			Run(null, actions);
		}

		/// <summary>Queues the actions for the primary item or scene and waits until they have run.</summary>
		public static void Run(string primaryId, params WELRENIX.GameData.Serializables.Action[] actions)
		{
			int done = s_queuesDone;
			EventManager.Instance.Post(new QueueActionEvent(new List<WELRENIX.GameData.Serializables.Action>(actions), primaryId));
			StepUntil(() => s_queuesDone > done && CommandHandlerIdle());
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

		/// <summary>The additive interface scene under "UI Root (2D)", the game's SGMainUI on the root.</summary>
		public static void GameInterface()
		{
			GameObject root = new GameObject("UI Root (2D)");
			SGMainUI mainUi = root.AddComponent<SGMainUI>();
			Dialogs(root, true);
			GameObject back = Child(root, "BackButton");
			back.AddComponent<BoxCollider>();
			NguiBackButton backButton = back.AddComponent<NguiBackButton>();
			backButton.BackgroundImage = Child(back, "Background").AddComponent<UISprite>();
			backButton.Collider = back.GetComponent<BoxCollider>();
			TurnsInterface(root);
			Inventory(root);
			HintWindow(root);
			MapWindows(root);
			TextWindow(root);
			CommandWindow(root);
			foreach (Transform child in root.transform)
			{
				// Each window of the interface draws through a panel of its own; the dialogs bring theirs.
				if (child.name != "Dialogs" && child.GetComponent<UIPanel>() == null)
				{
					child.gameObject.AddComponent<UIPanel>();
				}
				mainUi.textBox = child.name == "TextWindow" ? child.gameObject : mainUi.textBox;
				mainUi.thyself = child.name == "Thyself" ? child.gameObject : mainUi.thyself;
				mainUi.yorick = child.name == "YorickWindow" ? child.gameObject : mainUi.yorick;
			}
		}

		/// <summary>A room: its WelrenixScene, the SceneCamera, the ground and the given items.</summary>
		public static GameObject Room(string id, params Action<GameObject>[] items)
		{
			GameObject root = new GameObject(id);
			root.AddComponent<WelrenixScene>().ID = id;
			SceneCamera(root);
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

		/// <summary>A second start's root with the debug menu and its windows, as the start builds them.</summary>
		public static GameObject DebugRoot()
		{
			GameObject root = new GameObject("DebugShell");
			root.AddComponent<PersistGameObject>();
			Program.AddDebugMenu(root);
			return root;
		}

		/// <summary>
		/// Room1's screen-effect props (mirror, lens, bell, one graphic each, the lens with a particle
		/// graphic and the bell with a DontGlow graphic) and the camera's size.
		/// </summary>
		public static void EffectItems(GameObject room)
		{
			GameObject camera = room.GetComponentInChildren<Camera>().gameObject;
			camera.GetComponent<Camera>().orthographicSize = 4.5f;

			Item("fx_mirror_1", "whole")(room);
			Item("fx_lens_1", "whole")(room);
			Item("fx_bell_1", "whole")(room);
			GameObject lens = null, bell = null;
			foreach (WelrenixSceneItem item in room.GetComponentsInChildren<WelrenixSceneItem>())
			{
				lens = item.UniqueID == "fx_lens_1" ? item.gameObject : lens;
				bell = item.UniqueID == "fx_bell_1" ? item.gameObject : bell;
			}
			lens.transform.position = new Vector3(2f, 1f, 0f);
			GameObject sparkle = Child(lens, "whole_sparkle");
			sparkle.AddComponent<ParticleSystem>().emissionRate = 16f;
			sparkle.AddComponent<MeshRenderer>();
			sparkle.AddComponent<ParticleGraphic>().StateID = "whole";
			GameObject plain = Child(bell, "whole_plain");
			plain.AddComponent<BoxCollider>();
			plain.AddComponent<MeshRenderer>();
			plain.AddComponent<ItemGraphic>().StateID = "whole";
			plain.AddComponent<DontGlow>();
		}

		/// <summary>
		/// The tk2d glow set-up: a SpriteGlow_Tk2dScene over one glowing tk2d sprite whose region of
		/// the atlas runs from pixel 8 to 24 on both axes.
		/// </summary>
		public static SpriteGlow_Tk2dSprite GlowSprites(Texture2D atlas, int glowWidth)
		{
			GameObject root = new GameObject("GlowSprites");
			root.AddComponent<SpriteGlow_Tk2dScene>();
			GameObject sprite = Child(root, "Sprite");
			sprite.AddComponent<MeshRenderer>();
			tk2dSprite tk2d = sprite.AddComponent<tk2dSprite>();
			Material material = new Material(Shader.Find("tk2d/BlendVertexColor"));
			material.mainTexture = atlas;
			tk2d.CurrentSprite = new tk2dSpriteDefinition
			{
				material = material,
				texelSize = new Vector2(1f / atlas.width, 1f / atlas.height),
				uvs = new[] { new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.25f), new Vector2(0.25f, 0.75f), new Vector2(0.75f, 0.75f) }
			};
			SpriteGlow_Tk2dSprite glow = sprite.AddComponent<SpriteGlow_Tk2dSprite>();
			glow.GlowWidth = glowWidth;
			return glow;
		}

		#endregion

		#region Commands and the text window

		/// <summary>The items of Room1 that the verbs are tried on.</summary>
		public static void CommandItems(GameObject room)
		{
			Item("cmd_key_1", "default")(room);
			Item("cmd_apple_1", "default")(room);
			Item("cmd_chest_1", "closed", "open")(room);
			Item("cmd_statue_1", "default")(room);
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

		/// <summary>Resources' "GlowSelectionEffect": the effect that WelrenixSceneItem puts on a selected item.</summary>
		private static void GlowSelectionEffectPrefab()
		{
			GameObject prefab = new GameObject("GlowSelectionEffect");
			EngineHost.RegisterPrefab("GlowSelectionEffect", prefab);
			prefab.AddComponent<GlowSelectionEffect>();
		}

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
			OptionsDialogs(controller);
			controller.LoadSavePrefab = LoadSavePrefab();
			controller.GameOverPrefab = GameOverPrefab();
			MenuDialogs(controller);
		}

		/// <summary>The Esc menu and the shutdown dialog of a DialogController.</summary>
		private static void MenuDialogs(DialogController controller)
		{
			GameObject esc = Prefab("EscMenuDialog");
			EscMenuDialog escDialog = esc.AddComponent<EscMenuDialog>();
			escDialog.ReturnButton = Button(esc, "ReturnButton");
			escDialog.SettingsButton = Button(esc, "SettingsButton");
			escDialog.MenuButton = Button(esc, "MenuButton");
			escDialog.QuitButton = Button(esc, "QuitButton");
			controller.EscDialogPrefab = esc;

			GameObject shutDown = Prefab("GameShutdownDialog");
			shutDown.AddComponent<GameShutdownDialog>().ShutDownButton = Button(shutDown, "ShutDownButton");
			controller.GameShutDownPrefab = shutDown;
		}

		/// <summary>A paged text window: two text blocks, the page counter and the page buttons, reading the given page file.</summary>
		public static GameObject TextBlockWindowPrefab(string fileName)
		{
			GameObject prefab = Prefab("TextBlockWindow");
			TextBlockWindow window = prefab.AddComponent<TextBlockWindow>();
			window.FileName = fileName;
			window.TextBlocks = new List<WELRENIX.GUI.Objects.WelrenixLabel> { Label(prefab, "Block1"), Label(prefab, "Block2") };
			window.PageCounterLabel = Label(prefab, "PageCounter");
			window.PreviousPageButton = Button(prefab, "PreviousButton");
			window.NextPageButton = Button(prefab, "NextButton");
			return prefab;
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
			foreach (WelrenixCheckbox box in new[] { dialog.EasyCheckbox, dialog.MedCheckbox, dialog.HardCheckbox })
			{
				box.RadioButtonRoot = prefab.transform;
			}
			return prefab;
		}

		/// <summary>The Resources prefab of the retro wipe transition, with its wipe effect.</summary>
		private static void RetroWipePrefab()
		{
			GameObject prefab = new GameObject("RetroWipeTransition");
			EngineHost.RegisterPrefab("RetroWipeTransition", prefab);
			prefab.AddComponent<RetroWipeTransition>().CurrentEffect = prefab.AddComponent<RetroWipeLeftEffect>();
		}

		/// <summary>The save window: load and save lists, their tabs, the accept button, the slot grid and its scroll bar.</summary>
		private static GameObject LoadSavePrefab()
		{
			GameObject prefab = Prefab("SGLoadSaveWindow");
			SGLoadSaveWindow window = prefab.AddComponent<SGLoadSaveWindow>();
			window.LoadObject = Child(prefab, "Load");
			window.SaveObject = Child(prefab, "Save");
			window.SaveTabButton = Button(prefab, "SaveTabButton");
			window.SaveTabBg = Child(prefab, "SaveTabBg");
			window.LoadTabButton = Button(prefab, "LoadTabButton");
			window.LoadTabBg = Child(prefab, "LoadTabBg");
			window.AcceptButton = Button(prefab, "AcceptButton");
			window.SlotGrid = Child(prefab, "SlotGrid").AddComponent<UIGrid>();
			window.ScrollBar = Child(prefab, "ScrollBar").AddComponent<UIScrollBar>();
			window.SaveSlotPrefab = SaveSlotPrefab();
			return prefab;
		}

		/// <summary>A save slot: its labels, the radio checkbox, the thumbnail and the delete button.</summary>
		private static GameObject SaveSlotPrefab()
		{
			GameObject prefab = Prefab("SaveSlot");
			prefab.AddComponent<BoxCollider>();
			SaveSlot slot = prefab.AddComponent<SaveSlot>();
			slot.TitleLabel = Label(prefab, "Title");
			slot.DifficultyLabel = Label(prefab, "Difficulty");
			slot.PlayTimeLabel = Label(prefab, "PlayTime");
			slot.DateTime = Label(prefab, "DateTime");
			slot.CheckBox = Checkbox(prefab, "CheckBox");
			NguiTexture texture = Child(prefab, "Thumbnail").AddComponent<NguiTexture>();
			texture.UITexture = texture.gameObject.AddComponent<UITexture>();
			slot.Texture = texture;
			slot.DeleteButton = Button(prefab, "DeleteButton");
			return prefab;
		}

		private static GameObject SkipCutscenePrefab()
		{
			GameObject prefab = Prefab("SkipCutsceneDialog");
			prefab.AddComponent<SkipCutsceneDialog>().SkipButton = Button(prefab, "SkipButton");
			return prefab;
		}

		#endregion

		#region Turns, light and death

		/// <summary>The dark crypt with its candle, the death cutscene and the Death transition prefab.</summary>
		private static void RegisterTurns()
		{
			EngineHost.RegisterScene("Room3", () => Room("Room3", Item("candle_1", "lit")));
			EngineHost.RegisterScene("CinematicGenericDeath1", () => Cutscene("CinematicGenericDeath1", 1f, true));
			// The transition prefab lies at the Resources path its TransitionDefinition names.
			GameObject death = new GameObject("Death");
			EngineHost.RegisterPrefab("Death", death);
			death.AddComponent<Animation>();
			death.AddComponent<Death>();
		}

		/// <summary>The room's camera, named SceneCamera, with the darkness effect on it.</summary>
		private static void SceneCamera(GameObject room)
		{
			GameObject camera = Child(room, "SceneCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<DarknessMask>();
			camera.AddComponent<Animation>();
			CameraShake shake = camera.AddComponent<CameraShake>();
			shake.ObjectID = "Camera";
			shake.HitAnimation = new AnimationClip { name = "Hit" };
			shake.EarthQuake = new AnimationClip { name = "Quake" };
		}

		/// <summary>The interface's torch (item torch_1, a graphic a state) and the full screen effects.</summary>
		private static void TurnsInterface(GameObject root)
		{
			GameObject torch = Child(root, "torch_1");
			torch.AddComponent<WelrenixInterfaceItem>().UniqueID = "torch_1";
			torch.AddComponent<UITorchUpdateLighting>();
			foreach (string state in new[] { "unlit", "lit", "burnt" })
			{
				GameObject graphic = Child(torch, state);
				graphic.AddComponent<BoxCollider>();
				graphic.AddComponent<MeshRenderer>();
				graphic.AddComponent<ItemGraphic>().StateID = state;
			}

			// The camera whose overlay the effects drive (switched off, so Camera.main stays the room's).
			GameObject camera = Child(root, "EffectsCamera");
			camera.AddComponent<Camera>().enabled = false;
			camera.AddComponent<ScreenOverlay>();
			GameObject effects = Child(root, "FullScreenEffects");
			GameObject darkener = Child(effects, "Darkener");
			darkener.AddComponent<UISprite>();
			// FullScreenEffects is internal to the game: added by name, its fields set as the inspector does.
			Component component = effects.AddComponent("FullScreenEffects");
			component.GetType().GetField("Darkener").SetValue(component, darkener.AddComponent<FadingWidget>());
			component.GetType().GetField("GameCamera").SetValue(component, camera.GetComponent<Camera>());
		}

		/// <summary>The game over dialog: one button that closes it.</summary>
		private static GameObject GameOverPrefab()
		{
			GameObject prefab = Prefab("GameOverDialog");
			GameObject close = Child(prefab, "CloseButton");
			close.AddComponent<BoxCollider>();
			close.AddComponent<ClickHandler>().MessageType = GuiMessages.CloseDialog;
			prefab.AddComponent<GameOverDialog>();
			return prefab;
		}

		#endregion

		#region Inventory

		/// <summary>
		/// The inventory part of the interface: InventoryControllerWindow with a hidden panel a category
		/// ("default" opened by the "inventory" hotkey, "equip"), the InventoryButton and Thyself.
		/// </summary>
		private static void Inventory(GameObject root)
		{
			GameObject inventory = Child(root, "Inventory");
			InventoryControllerWindow controller = inventory.AddComponent<InventoryControllerWindow>();
			GameObject itemPrefab = InventoryItemPrefab();
			controller.InventoryWindows.Add(InventoryPanel(inventory, "default", "inventory", itemPrefab));
			controller.InventoryWindows.Add(InventoryPanel(inventory, "equip", string.Empty, itemPrefab));

			GameObject button = Child(root, "InventoryButton");
			button.AddComponent<BoxCollider>();
			UICheckbox box = button.AddComponent<UICheckbox>();
			box.startsChecked = false;
			ClickHandler click = button.AddComponent<ClickHandler>();
			click.MessageType = GuiMessages.ToggleInventory;
			click.Argument = "active";
			button.AddComponent<InventoryButton>().Box = box;

			GameObject portrait = Child(root, "Thyself");
			Thyself thyself = portrait.AddComponent<Thyself>();
			thyself.HeadItem = Child(portrait, "Head").AddComponent<UISprite>();
			thyself.ArmItem = Child(portrait, "Arm").AddComponent<UISprite>();
			thyself.ShoulderItem = Child(portrait, "Shoulder").AddComponent<UISprite>();
			thyself.EyeItem = Child(portrait, "Eye").AddComponent<UISprite>();
			thyself.FaceItem = Child(portrait, "Face").AddComponent<UISprite>();
			thyself.BodyItem = Child(portrait, "Body").AddComponent<UISprite>();
			thyself.HandItem = Child(portrait, "Hand").AddComponent<UISprite>();
		}

		/// <summary>A hidden inventory panel with its grid.</summary>
		private static InventoryWindow InventoryPanel(GameObject controller, string category, string hotkey, GameObject itemPrefab)
		{
			GameObject go = Child(controller, category + "Inventory");
			NguiInventoryWindow window = go.AddComponent<NguiInventoryWindow>();
			window.InventoryCategory = category;
			window.HotkeyID = hotkey;
			window.OnAddedSound = "inventory_object";
			window.ItemsPerPage = 1;
			window.Grid = Child(go, "Grid");
			window.Grid.AddComponent<UIGrid>();
			window.InventoryItemPrefab = itemPrefab;
			go.SetActive(false);
			return window;
		}

		/// <summary>
		/// An inventory item: WelrenixInventoryItem with its main, off and selection sprites and quantity
		/// label, the InventorySelectionHandler and the QuickSlot showing its key number.
		/// </summary>
		private static GameObject InventoryItemPrefab()
		{
			GameObject prefab = Prefab("InventoryItem");
			NguiSprite main = GuiSprite(prefab, "Main");
			NguiSprite off = GuiSprite(prefab, "Off");
			NguiSprite selection = GuiSprite(prefab, "Selection");
			NguiSprite slotNumber = GuiSprite(prefab, "SlotNumber");
			NguiLabel quantity = Label(prefab, "Quantity");
			prefab.AddComponent<BoxCollider>();
			WelrenixInventoryItem item = prefab.AddComponent<WelrenixInventoryItem>();
			item.Main = main.gameObject;
			item.Off = off.gameObject;
			item.Selection = selection.gameObject;
			item.QuantityLabel = quantity;
			item.SelectionHandler = prefab.AddComponent<InventorySelectionHandler>();
			QuickSlot slot = prefab.AddComponent<QuickSlot>();
			slot.Item = item;
			slot.Sprite = slotNumber;
			slot.SelectionHandler = item.SelectionHandler;
			return prefab;
		}

		/// <summary>An NGUI sprite that an ObjectFader fades.</summary>
		private static NguiSprite GuiSprite(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			UISprite widget = go.AddComponent<UISprite>();
			NguiSprite sprite = go.AddComponent<NguiSprite>();
			sprite.Sprite = widget;
			go.AddComponent<FadingWidget>();
			return sprite;
		}

		#endregion

		#region Hints, map and achievements

		/// <summary>The hint window: YorickWindow, its panel (PanelDisabler) and on it the Yorick interface item.</summary>
		private static void HintWindow(GameObject root)
		{
			GameObject window = Child(root, "YorickWindow");
			GameObject panel = Child(window, "HintPanel");
			GameObject yorick = Child(panel, "Yorick");
			GameObject graphic = Child(yorick, "default");
			graphic.AddComponent<BoxCollider>();
			graphic.AddComponent<MeshRenderer>();
			graphic.AddComponent<ItemGraphic>().StateID = "default";
			panel.AddComponent<UIPanel>();
			WelrenixInterfaceItem item = yorick.AddComponent<WelrenixInterfaceItem>();
			item.UniqueID = "yorick";
			YorickWindow yorickWindow = window.AddComponent<YorickWindow>();
			yorickWindow.m_disabler = panel.AddComponent<PanelDisabler>();
			yorickWindow.m_item = item;
		}

		/// <summary>
		/// The map: MapControllerWindow with its background fader, panel selector and one panel
		/// ("Castle") whose first child holds the two rooms, their connector and a note; and the map
		/// button with the "map" hotkey.
		/// </summary>
		private static void MapWindows(GameObject root)
		{
			GameObject map = Child(root, "Map");
			GameObject background = Child(map, "Background");
			background.AddComponent<UISprite>();
			GameObject selector = Child(map, "PanelSelector");
			selector.AddComponent<UIPopupList>();
			GameObject panel = Child(map, "Castle");
			GameObject locations = Child(panel, "Locations");
			MapLocation(locations, "Room1", "Entrance Hall");
			MapLocation(locations, "Room2", "Dark Corridor");
			MapConnector connector = Child(locations, "Room1-Room2").AddComponent<MapConnector>();
			connector.UniqueID = "map_connector_hall_corridor";
			connector.Room1Id = "Room1";
			connector.Room2Id = "Room2";
			Child(locations, "CorridorNote").AddComponent<MapNote>().UniqueID = "map_note_corridor";
			MapWindow castle = panel.AddComponent<MapWindow>();
			castle.PanelID = "Castle";

			MapControllerWindow controller = map.AddComponent<MapControllerWindow>();
			controller.FaderPanels.Add(background.AddComponent<FadingWidget>());
			controller.FadeTime = 0.25f;
			controller.PanelSelector = selector.AddComponent<NguiPopList>();
			controller.MapPanels.Add(castle);

			GameObject button = Child(root, "MapButton");
			button.AddComponent<BoxCollider>();
			ClickHandler handler = button.AddComponent<ClickHandler>();
			handler.MessageType = GuiMessages.ToggleMap;
			handler.HotKeyCommand = "map";
		}

		private static void MapLocation(GameObject parent, string roomId, string name)
		{
			GameObject go = Child(parent, roomId);
			GameObject highlight = Child(go, "HighLite");
			MapLocation location = go.AddComponent<MapLocation>();
			location.UniqueID = roomId;
			location.LocationName = name;
			location.HighLite = highlight;
			location.LocationLabel = Label(go, "Label");
		}

		/// <summary>
		/// The achievements window prefab a menu opens: SGAchievementsWindow reading
		/// "Achievements", with its grid and the slot prefab (title, description, picture).
		/// </summary>
		public static GameObject AchievementsWindowPrefab()
		{
			GameObject prefab = Prefab("AchievementsWindow");
			GameObject grid = Child(prefab, "Grid");
			grid.AddComponent<UIGrid>();
			SGAchievementsWindow window = prefab.AddComponent<SGAchievementsWindow>();
			window.AchivementsFileName = "Achievements";
			window.grid = grid.GetComponent<UIGrid>();

			GameObject slotPrefab = Prefab("AchievementSlot");
			AchievementSlot slot = slotPrefab.AddComponent<AchievementSlot>();
			slot.Title = Label(slotPrefab, "Title");
			slot.Description = Label(slotPrefab, "Description");
			GameObject picture = Child(slotPrefab, "Picture");
			picture.AddComponent<UISprite>().spriteName = "achievement_locked";
			slot.Picture = picture.AddComponent<NguiSprite>();
			window.AchievementPrefab = slotPrefab;
			return prefab;
		}

		#endregion

		#region Options, key configuration and retro mode

		/// <summary>The cutscene with its own and its retro audio, played by the retro mode test.</summary>
		public const string RetroCutscene = "CinematicRetroTest";

		/// <summary>The actions of the key configuration boxes of the settings window, one a KeyMapping of
		/// Settings.xml (each box is titled with its action).</summary>
		public static readonly string[] KeyBoxes = new[] { "save", "more", "back", "map", "hide" }
			.Concat(Enumerable.Range(0, 10).Select(i => "quick" + i + "a"))
			.Concat(Enumerable.Range(0, 10).Select(i => "quick" + i + "b"))
			.Concat(new[] { "inventory", "retro" }).ToArray();

		private static void RegisterOptionsScenes()
		{
			EngineHost.RegisterScene(RetroCutscene, () =>
			{
				Cutscene(RetroCutscene, 1f, true);
				CutScene cutscene = UnityEngine.Object.FindObjectOfType<CutScene>();
				cutscene.CutSceneAudio.Add("cutscene_music");
				cutscene.RetroCutSceneAudio.Add("retro_cutscene_music");
			});
		}

		/// <summary>The options window (its mode panels, the settings controls and the notifier) and the press key dialog.</summary>
		private static void OptionsDialogs(DialogController controller)
		{
			controller.OptionsPrefab = OptionsPrefab();
			controller.PressKeyPrefab = PressKeyPrefab();
		}

		private static GameObject OptionsPrefab()
		{
			GameObject prefab = Prefab("OptionsWindow");
			GameObject settingsPanel = Child(prefab, "Settings");
			GameObject creditsPanel = Child(prefab, "Credits");
			Label(creditsPanel, "Text");
			GameObject selector = Child(prefab, "ModeSelector");
			NguiCheckbox settingsTab = Checkbox(selector, "SettingsTab");
			settingsTab.ID = "Settings";
			settingsTab.CheckBox.startsChecked = true;
			NguiCheckbox creditsTab = Checkbox(selector, "CreditsTab");
			creditsTab.ID = "Credits";

			SettingsWindow settings = SettingsControls(settingsPanel);
			settings.NotifyDialog = NotifierDialog(prefab);

			RadioButtonCollection modes = selector.AddComponent<RadioButtonCollection>();
			modes.CheckBoxes = new List<WelrenixCheckbox> { settingsTab, creditsTab };
			OptionsWindow window = prefab.AddComponent<OptionsWindow>();
			window.StartingMode = "Settings";
			window.ModeSelector = modes;
			window.ModeWindows = new List<FadingWindow> { settings, creditsPanel.AddComponent<FadingWindow>() };
			return prefab;
		}

		/// <summary>The settings panel: retro and fullscreen checkboxes, volume sliders, the resolution list, the key boxes, Save and Default.</summary>
		private static SettingsWindow SettingsControls(GameObject panel)
		{
			NguiCheckbox retroAudio = Checkbox(panel, "RetroAudio");
			NguiCheckbox retroText = Checkbox(panel, "RetroText");
			NguiCheckbox retroGraphics = Checkbox(panel, "RetroGraphics");
			NguiCheckbox screenType = Checkbox(panel, "Fullscreen");
			NguiSlider music = Slider(panel, "MusicVolume");
			NguiSlider sfx = Slider(panel, "SfxVolume");
			GameObject list = Child(panel, "Resolution");
			UIPopupList popup = list.AddComponent<UIPopupList>();
			popup.eventReceiver = list;
			list.AddComponent<SupportedResolutions>();
			NguiPopList resolution = list.AddComponent<NguiPopList>();
			resolution.PopList = popup;
			List<WelrenixKeyChangeBox> boxes = new List<WelrenixKeyChangeBox>();
			foreach (string action in KeyBoxes)
			{
				GameObject go = Child(panel, "Key_" + action);
				NguiLabel title = Label(go, "Title");
				title.Label.text = action;
				NguiButton keyBox = Button(go, "KeyBox");
				WelrenixKeyChangeBox box = go.AddComponent<WelrenixKeyChangeBox>();
				box.Command = action;
				box.Title = title;
				box.KeyBox = keyBox;
				boxes.Add(box);
			}
			NguiButton save = Button(panel, "SaveButton");
			NguiButton reset = Button(panel, "DefaultButton");

			SettingsWindow window = panel.AddComponent<SettingsWindow>();
			window.RetroAudio = retroAudio;
			window.RetroText = retroText;
			window.RetroGraphics = retroGraphics;
			window.ScreenType = screenType;
			window.MusicVolume = music;
			window.SoundEffectsVolume = sfx;
			window.Resolution = resolution;
			window.KeyMappings = boxes;
			window.SaveButton = save;
			window.DefaultButton = reset;
			return window;
		}

		private static NotifierDialog NotifierDialog(GameObject parent)
		{
			GameObject go = Child(parent, "Notifier");
			NotifierDialog dialog = go.AddComponent<NotifierDialog>();
			dialog.Title = Label(go, "Title");
			dialog.Message = Label(go, "Message");
			dialog.OkButton = Button(go, "OkButton");
			dialog.BackgroundTransparency = Child(go, "Background");
			return dialog;
		}

		private static GameObject PressKeyPrefab()
		{
			GameObject prefab = Prefab("PressKeyDialog");
			prefab.AddComponent<PressKeyDialog>().Command = Label(prefab, "Command");
			return prefab;
		}

		public static NguiSlider Slider(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			UISlider slider = go.AddComponent<UISlider>();
			slider.eventReceiver = go;
			NguiSlider wrapper = go.AddComponent<NguiSlider>();
			wrapper.Slider = slider;
			return wrapper;
		}

		#endregion

		#region Room animations

		/// <summary>The room of the animation tests.</summary>
		public const string AnimationRoomId = "AnimationRoom";

		/// <summary>The guard room: the goblin anim_goblin and its Goblin1 animation under the same id.</summary>
		public static void AnimationRoom()
		{
			GameObject room = Room(AnimationRoomId, Item("anim_goblin", "alive", "dazed"));
			Animated(room, typeof(Goblin1), "anim_goblin", a => ((Goblin1)a).ItemInstanceID = "anim_goblin");
		}

		/// <summary>The room animation scripts of the game: every class deriving from WelrenixAnimation.</summary>
		public static List<Type> AnimationScripts()
		{
			return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(typeof(CameraShake).Assembly.GetTypes(),
				t => t.IsSubclassOf(typeof(WELRENIX.Animation.WelrenixAnimation)) && !t.IsAbstract));
		}

		/// <summary>
		/// An object with the animation script as its room's scene holds it: ObjectID set, every inspector field
		/// filled by its type (see Fill), then the given fields. Built inactive and then activated, so that
		/// Awake sees the fields as it does after a scene load.
		/// </summary>
		public static WELRENIX.Animation.WelrenixAnimation Animated(GameObject parent, Type script, string objectId, Action<WELRENIX.Animation.WelrenixAnimation> fields = null)
		{
			return (WELRENIX.Animation.WelrenixAnimation)Scripted(parent, script, s =>
			{
				((WELRENIX.Animation.WelrenixAnimation)s).ObjectID = objectId;
				if (fields != null)
				{
					fields((WELRENIX.Animation.WelrenixAnimation)s);
				}
			});
		}

		/// <summary>A decorative script (no ObjectID) on a pose, its inspector fields filled as for Animated.</summary>
		public static T Decorative<T>(GameObject parent, Action<T> fields = null) where T : MonoBehaviour
		{
			return (T)Scripted(parent, typeof(T), s =>
			{
				if (fields != null)
				{
					fields((T)s);
				}
			});
		}

		/// <summary>The script on a pose of its own name, built inactive, filled, then activated.</summary>
		private static MonoBehaviour Scripted(GameObject parent, Type script, Action<MonoBehaviour> fields)
		{
			GameObject go = Child(parent, script.Name);
			go.SetActive(false);
			Pose(go);
			MonoBehaviour behaviour = (MonoBehaviour)go.AddComponent(script);
			Fill(behaviour);
			fields(behaviour);
			go.SetActive(true);
			return behaviour;
		}

		/// <summary>
		/// Fills the script's own inspector fields by the patterns the scripts share: a GameObject is a pose
		/// (see Pose); a ParticleSystem or ParticleEmitter is a child holding it and its legacy Animation; a
		/// fader is a pose holding it, a ClumsyParticleFader a child over a particle system; a sequence is a
		/// child with its USSequencer; a Texture or AnimationClip is a blank asset named after the field;
		/// strings are "".
		/// </summary>
		private static void Fill(MonoBehaviour script)
		{
			foreach (System.Reflection.FieldInfo field in script.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				if (field.DeclaringType == typeof(WELRENIX.Animation.WelrenixAnimation) || field.GetValue(script) != null)
				{
					continue;
				}
				Type type = field.FieldType;
				if (type == typeof(string))
				{
					field.SetValue(script, string.Empty);
				}
				else if (type == typeof(GameObject))
				{
					field.SetValue(script, Pose(Child(script.gameObject, field.Name)));
				}
				else if (type == typeof(ParticleSystem) || type == typeof(ParticleEmitter))
				{
					GameObject go = Child(script.gameObject, field.Name);
					go.AddComponent<Animation>();
					field.SetValue(script, go.AddComponent(type));
				}
				else if (type == typeof(ClumsyParticleFader))
				{
					GameObject go = Child(script.gameObject, field.Name);
					go.AddComponent<ParticleSystem>();
					field.SetValue(script, go.AddComponent<ClumsyParticleFader>());
				}
				else if (type == typeof(FadingSprite))
				{
					field.SetValue(script, Pose(Child(script.gameObject, field.Name)).GetComponent<FadingSprite>());
				}
				else if (type == typeof(SkinnedMeshFader))
				{
					field.SetValue(script, Pose(Child(script.gameObject, field.Name)).GetComponent<SkinnedMeshFader>());
				}
				else if (type == typeof(USSequencer))
				{
					field.SetValue(script, Child(script.gameObject, field.Name).AddComponent<USSequencer>());
				}
				else if (type == typeof(Texture))
				{
					field.SetValue(script, new Texture2D(1, 1) { name = field.Name });
				}
				else if (type == typeof(AnimationClip))
				{
					field.SetValue(script, new AnimationClip { name = field.Name });
				}
			}
		}

		/// <summary>
		/// A pose: what the animated objects of the rooms are, a model (with its material) or sprite with its
		/// legacy Animation and particle emitter, faded by the fader its script takes (a MeshFader over its mesh, a
		/// SkinnedMeshFader over its skinned mesh child, a FadingSprite over its tk2d sprite).
		/// </summary>
		public static GameObject Pose(GameObject go)
		{
			Child(go, "Skin").AddComponent<SkinnedMeshRenderer>();
			go.AddComponent<Animation>();
			go.AddComponent<MeshRenderer>().materials = new[] { new Material(Shader.Find("Diffuse")) };
			go.AddComponent<ParticleEmitter>();
			go.AddComponent<ParticleSystem>();
			go.AddComponent<tk2dSprite>();
			go.AddComponent<MeshFader>();
			go.AddComponent<SkinnedMeshFader>();
			go.AddComponent<FadingSprite>();
			return go;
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
			System.IO.File.WriteAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "log.txt"), System.Linq.Enumerable.Concat(Events, System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost"))));
			throw new TimeoutException("The condition did not hold within " + max + " frames. Scene " + Application.loadedLevelName
				+ ", log:\n" + string.Join("\n", System.Linq.Enumerable.TakeLast(System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost")), 30)));
		}

		#endregion
	}
}
