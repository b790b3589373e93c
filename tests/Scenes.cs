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
			EngineHost.RegisterScene(RoomCutscene, () => Cutscene(RoomCutscene, 2f, false));
			EngineHost.RegisterScene(QuickSkipCutscene, () => Cutscene(QuickSkipCutscene, 2f, true));
			EngineHost.RegisterScene("MainMenu", MainMenu);
			EngineHost.RegisterScene("GameInterface", GameInterface);
			EngineHost.RegisterScene("Room1", () => Room("Room1", Item("door_1", "closed")));
			EngineHost.RegisterScene("Room2", () => Room("Room2"));
			EngineHost.RegisterScene(AnimationRoomId, AnimationRoom);
			RetroWipePrefab();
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
		}

		/// <summary>A room: its WelrenixScene, the SceneCamera, the ground and the given items.</summary>
		public static GameObject Room(string id, params Action<GameObject>[] items)
		{
			GameObject root = new GameObject(id);
			root.AddComponent<WelrenixScene>().ID = id;
			GameObject camera = Child(root, "SceneCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<Animation>();
			camera.AddComponent<CameraShake>().ObjectID = "Camera";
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
			root.AddComponent<DebugMenu>();
			root.AddComponent<DebugAnimationsWindow>();
			root.AddComponent<DebugChecklistsWindow>();
			root.AddComponent<DebugCinematicsWindow>();
			root.AddComponent<DebugInventoryWindow>();
			root.AddComponent<DebugItemsWindow>();
			root.AddComponent<DebugMiscWindow>();
			root.AddComponent<DebugSceneWindow>();
			root.AddComponent<DebugStatsWindow>();
			root.AddComponent<DebugSteamWindow>();
			root.AddComponent<DebugTurnCountersWindow>();
			root.AddComponent<DebugWarpWindow>();
			return root;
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

		private static GameObject SkipCutscenePrefab()
		{
			GameObject prefab = Prefab("SkipCutsceneDialog");
			prefab.AddComponent<SkipCutsceneDialog>().SkipButton = Button(prefab, "SkipButton");
			return prefab;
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
			System.IO.File.WriteAllLines("/tmp/t/log.txt", System.Linq.Enumerable.Concat(Events, System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost"))));
			throw new TimeoutException("The condition did not hold within " + max + " frames. Scene " + Application.loadedLevelName
				+ ", log:\n" + string.Join("\n", System.Linq.Enumerable.TakeLast(System.Linq.Enumerable.Where(EngineHost.Log, l => !l.Contains("SteamInterface lost")), 30)));
		}

		#endregion
	}
}
