/*
 * Keeps the table of scene definitions and drives scene changes as a chain of events. A
 * ChangeScene overload creates a SceneLoader, subscribes handlers, starts loading and posts
 * SceneChangeStartedEvent; later events activate the loaded scene, apply the UI option, run enter
 * and exit actions and finally clear isLoading. Without a transition the ready and complete events
 * of the load drive the chain; with one, TransitionReadyEvent activates the scene and
 * TransitionCompleteEvent ends the change. All state lives in the single instance, and isLoading
 * makes calls made during a change return without effect.
 */
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Events;
using WELRENIX.Input;
using WELRENIX.Save;
using WELRENIX.TransitionSystem;
using WELRENIX.Utility;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WELRENIX.Main
{
    public sealed class SceneManager
    {
        #region Properities

        /// <summary>
        /// Setting a non-null scene also records its ID as CurrentSceneID in the save data; setting
        /// null leaves the saved ID as it was.
        /// </summary>
        public Scene CurrentScene
        {
            get { return m_currentScene; }
            private set
            {
                m_currentScene = value;
                if (m_currentScene != null)
                {
                    SaveSystem.Instance.Data.CurrentSceneID = m_currentScene.ID;
                }
            }
        }

        public static SceneManager Instance { get { return m_instance; } }

        public bool Initialized { get { return m_scenes != null; } }

        /// <summary>
        /// True from the start of a change until its last handler runs; every ChangeScene overload
        /// and LoadMainMenu return at once while it is set.
        /// </summary>
        public bool isLoading { get; private set; }

        #endregion

        #region Data Fields

        /// <summary>
        /// Scene definitions keyed by ID, filled by Initialize.
        /// </summary>
        private Dictionary<string, Scene> m_scenes = new Dictionary<string, Scene>();
        private Scene m_currentScene = null;
        /// <summary>
        /// The loader for the change in progress; a completion handler cleans it up and sets it
        /// back to null.
        /// </summary>
        private SceneLoader m_loader = null;
        /// <summary>
        /// Chosen per change: HideUI reads it when the change starts and HandleUI reads it when the
        /// new scene is activated.
        /// </summary>
        private UILoadOption m_uiLoadOption = UILoadOption.Default;
        /// <summary>
        /// Tracks whether the additive GameInterface level is loaded, so repeated LoadUI or
        /// UnloadUI calls act only once.
        /// </summary>
        private bool m_uiLoaded = false;
        /// <summary>
        /// Set only by the six-parameter string overload; read by OnSceneLoaded and
        /// OnSceneUnloaded.
        /// </summary>
        private bool m_skipEnterActions = false;
        private bool m_skipExitActions = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Eagerly created singleton; the private constructor keeps it the only instance.
        /// </summary>
        private static readonly SceneManager m_instance = new SceneManager();

        private SceneManager()
        {
        }

        #endregion

        #region Initialize/Load/Change Methods

        /// <summary>
        /// Rebuilds the table from a container; a null container logs an error and leaves the table
        /// empty. The first scene with a given ID wins: later duplicates are logged and skipped,
        /// and their states are not initialized. Each kept scene's states are initialized with the
        /// container's SceneDefaults.
        /// </summary>
        public void Initialize(SceneContainer data)
        {
            m_scenes.Clear();

            if (data == null)
            {
                Debugger.Log(Debugger.Severity.Error, "Room data was invalid.");
                return;
            }

            foreach (var scene in data.Scenes)
            {
                if (!m_scenes.ContainsKey(scene.ID))
                {
                    m_scenes.Add(scene.ID, scene);
                    foreach (var state in scene.States)
                    {
                        state.Initialize(scene, data.SceneDefaults);
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Error, "A Scene with id {0} already exists, Check RoomCollection.xml for duplicates.", scene.ID);
                }
            }
        }

        /// <summary>
        /// Returns the scene with the given ID, or null when no scene has it.
        /// </summary>
        public Scene GetScene(string id)
        {
            if (!Initialized)
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Scene data failed to initialize {0}, returning null", id);
                return null;
            }

            if (m_scenes.ContainsKey(id))
            {
                return m_scenes[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Linear search by scene number; if several scenes share a number, the first in dictionary
        /// enumeration order is returned.
        /// </summary>
        public Scene GetScene(int sceneNumber)
        {
            if (!Initialized)
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Scene data failed to initialize {0}, returning null", sceneNumber);
                return null;
            }

            // A missing number gives the default entry, whose null scene takes the null branch below.
            var kvp = m_scenes.FirstOrDefault(sceneEntry => sceneEntry.Value.Number == sceneNumber);
            var scene = kvp.Value;
            if (scene != null)
            {
                return scene;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null for a null or empty ID or when the save system is not initialized;
        /// otherwise returns what the save system holds for that ID.
        /// </summary>
        public SceneData GetSavedSceneData(string uniqueID)
        {
            if (!string.IsNullOrEmpty(uniqueID))
            {
                if (SaveSystem.Instance.Initialized)
                {
                    return SaveSystem.Instance.GetSavedSceneData(uniqueID);
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the saved entry, then the scene named by its UniqueID, then that scene's state
        /// with the saved StateID; null if any step finds nothing.
        /// </summary>
        public SceneState GetSceneCurrentState(string uniqueID)
        {
            SceneState state = null;
            SceneData data = GetSavedSceneData(uniqueID);
            if (data != null)
            {
                Scene scene = GetScene(data.UniqueID);
                if (scene != null) state = scene.GetState(data.StateID);
            }
            return state;
        }

        /// <summary>
        /// GameUnloading is posted before the change starts. The change to MainMenu goes through
        /// the six-parameter overload with null transition arguments, unloads the UI and skips
        /// enter and exit actions. The save system is cleared right after the change is started,
        /// not after it completes.
        /// </summary>
        public void LoadMainMenu()
        {
            if (isLoading) return;
            EventManager.Instance.PostImmediately(new GameUnloading());
            ChangeScene("MainMenu", UILoadOption.Unload, true, true);
            SaveSystem.Instance.Clear();
        }

        public void ChangeScene(int sceneIndex, UILoadOption uiLoadOption = UILoadOption.Default)
        {
            // Only one change runs at a time. This overload has no transition: the scene is
            // activated once ready, and isLoading is cleared when the change completes.
            if (isLoading) return;

            isLoading = true;
            m_uiLoadOption = uiLoadOption;

            // A fresh loader per change; the completion handler cleans it up.
            m_loader = WelrenixBase.CreateInstance<SceneLoader>();
            EventManager.Instance.Subscribe<SceneChangeReadyEvent>(OnSceneChangeReady);
            EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeEnded);
            m_loader.Load(sceneIndex);

            HideUI();

            EventManager.Instance.PostImmediately(new SceneChangeStartedEvent());
        }

        /// <summary>
        /// Change the scene with a transition
        /// </summary>
        public void ChangeScene(int sceneIndex, UILoadOption uiLoadOption = UILoadOption.Default, string transitionId = null, string transitionTarget = null)
        {
            if (isLoading) return;

            // Unlike the six-parameter string overload, this leaves the skip flags as the last
            // change set them.
            isLoading = true;
            m_uiLoadOption = uiLoadOption;

            m_loader = WelrenixBase.CreateInstance<SceneLoader>();

            // OnTransitionReady, not SceneChangeReadyEvent, activates the scene here, and
            // isLoading is only cleared by OnTransitionCompleted, so the guard holds until the
            // transition finishes rather than just the load.
            EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);
            EventManager.Instance.Subscribe<TransitionCompleteEvent>(OnTransitionCompleted);
            EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeComplete);

            m_loader.Load(sceneIndex);

            // Started right after loading begins; activation waits for TransitionReadyEvent.
            TransitionManager.Instance.StartTransition(transitionId, transitionTarget);

            HideUI();

            EventManager.Instance.PostImmediately(new SceneChangeStartedEvent());
        }
        /// <summary>
        /// Change by name without a transition; the skip flags keep their last values.
        /// </summary>
        public void ChangeScene(string sceneName, UILoadOption uiLoadOption)
        {
            if (isLoading) return;

            isLoading = true;
            m_uiLoadOption = uiLoadOption;

            m_loader = WelrenixBase.CreateInstance<SceneLoader>();
            EventManager.Instance.Subscribe<SceneChangeReadyEvent>(OnSceneChangeReady);
            EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeEnded);
            m_loader.Load(sceneName);

            HideUI();

            EventManager.Instance.PostImmediately(new SceneChangeStartedEvent());
        }

        /// <summary>
        /// Change the scene with a transition
        /// </summary>
        public void ChangeScene(string sceneName, UILoadOption uiLoadOption = UILoadOption.Default, bool skipEnterActions = false, bool skipExitActions = false, string transitionId = null, string transitionTarget = null)
        {
            if (isLoading) return;

            isLoading = true;

            // These flags stay in force for later changes made through overloads that do not set
            // them.
            m_skipEnterActions = skipEnterActions;
            m_skipExitActions = skipExitActions;

            m_uiLoadOption = uiLoadOption;

            m_loader = WelrenixBase.CreateInstance<SceneLoader>();

            EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);
            EventManager.Instance.Subscribe<TransitionCompleteEvent>(OnTransitionCompleted);
            EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeComplete);

            m_loader.Load(sceneName);

            TransitionManager.Instance.StartTransition(transitionId, transitionTarget);

            HideUI();

            EventManager.Instance.PostImmediately(new SceneChangeStartedEvent());
        }

        #endregion

        #region Callback Methods

        /// <summary>
        /// Posts SceneChangeReadyEvent for the given loader only while a change is in progress;
        /// outside a change the call has no effect.
        /// </summary>
        public void OnSceneReady(SceneLoader loader)
        {
            if (isLoading)
            {
                EventManager.Instance.Post(new SceneChangeReadyEvent(loader));
            }
        }

        /// <summary>
        /// Maps the loaded scene to its definition by ID; an unknown ID leaves CurrentScene null,
        /// so no enter actions are queued and the saved scene ID is not updated. Otherwise the
        /// enter actions of the scene's current state are queued under its ID unless skipped.
        /// Completion is then announced with the scene ID, or the Unity level name when the ID is
        /// empty, which is the event the subscribed completion handler waits for.
        /// </summary>
        public void OnSceneLoaded(WelrenixScene scene)
        {
            if (m_scenes.ContainsKey(scene.ID))
            {
                CurrentScene = m_scenes[scene.ID];
            }
            else
            {
                CurrentScene = null;
            }

            if (!m_skipEnterActions && CurrentScene != null)
            {
                EventManager.Instance.PostImmediately(new QueueActionEvent(scene.CurrentState.Enter, CurrentScene.ID, null, CommandType.None));
            }

            if (!string.IsNullOrEmpty(scene.ID))
            {
                EventManager.Instance.Post(new SceneChangeCompleteEvent(scene.ID));
            }
            else
            {
                EventManager.Instance.Post(new SceneChangeCompleteEvent(Application.loadedLevelName));
            }
        }

        /// <summary>
        /// Queues the exit actions of the unloaded scene's current state unless skipped; they are
        /// also skipped while CurrentScene is null, such as after a load whose ID had no
        /// definition.
        /// </summary>
        public void OnSceneUnloaded(WelrenixScene scene)
        {
            if (!m_skipExitActions && CurrentScene != null)
            {
                EventManager.Instance.PostImmediately(new QueueActionEvent(scene.CurrentState.Exit, scene.ID, null, CommandType.None));
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each handler unsubscribes itself first so it runs once per change. The UI option is
        /// applied just before the loader activates the scene.
        /// </summary>
        private void OnTransitionReady(TransitionReadyEvent e)
        {
            EventManager.Instance.Unsubscribe<TransitionReadyEvent>(OnTransitionReady);
            HandleUI();
            m_loader.Activate();
        }

        private void OnSceneChangeReady(SceneChangeReadyEvent e)
        {
            EventManager.Instance.Unsubscribe<SceneChangeReadyEvent>(OnSceneChangeReady);
            // Without a transition the UI is handled and the scene activated as soon as it is ready.
            HandleUI();
            m_loader.Activate();
        }

        /// <summary>
        /// Ends a change without a transition: the loader is cleaned up and isLoading cleared.
        /// </summary>
        private void OnSceneChangeEnded(SceneChangeCompleteEvent e)
        {
            EventManager.Instance.Unsubscribe<SceneChangeCompleteEvent>(OnSceneChangeEnded);
            m_loader.Cleanup();
            m_loader = null;
            isLoading = false;
        }

        /// <summary>
        /// In a transition change isLoading is cleared here, when the transition finishes, not when
        /// the scene completes.
        /// </summary>
        private void OnTransitionCompleted(TransitionCompleteEvent e)
        {
            EventManager.Instance.Unsubscribe<TransitionCompleteEvent>(OnTransitionCompleted);
            isLoading = false;
        }

        /// <summary>
        /// The null check lets this run even when the loader is already gone; the transition is
        /// told to end once the scene reports completion.
        /// </summary>
        private void OnSceneChangeComplete(SceneChangeCompleteEvent e)
        {
            EventManager.Instance.Unsubscribe<SceneChangeCompleteEvent>(OnSceneChangeComplete);
            if (m_loader != null)
            {
                m_loader.Cleanup();
                m_loader = null;
            }
            TransitionManager.Instance.EndTransition();
        }

        #endregion

        #region UI Methods

        /// <summary>
        /// Only the Hide option hides the UI at the start of a change; HandleUI has no Hide case,
        /// so the UI stays hidden afterward.
        /// </summary>
        private void HideUI()
        {
            if (m_uiLoadOption == UILoadOption.Hide) EventManager.Instance.PostImmediately(new SetUiVisibilityEvent(false));
        }

        /// <summary>
        /// Reload destroys the current interface before loading it again; Show only restores
        /// visibility; Default and Hide leave the UI untouched.
        /// </summary>
        private void HandleUI()
        {
            switch (m_uiLoadOption)
            {
                case UILoadOption.Load:
                    LoadUI();
                    break;
                case UILoadOption.Reload:
                    UnloadUI();
                    LoadUI();
                    break;
                case UILoadOption.Show:
                    EventManager.Instance.PostImmediately(new SetUiVisibilityEvent(true));
                    break;
                case UILoadOption.Unload:
                    UnloadUI();
                    break;
                case UILoadOption.Default:
                default:
                    break;
            }
        }

        private void LoadUI()
        {
            if (!m_uiLoaded)
            {
                m_uiLoaded = true;
                // Loads the interface level additively so it sits alongside the gameplay scene.
                Application.LoadLevelAdditive("GameInterface");
            }
        }

        /// <summary>
        /// Destroys the interface by the name of its root object; the flag is cleared even when no
        /// root is found.
        /// </summary>
        private void UnloadUI()
        {
            if (m_uiLoaded)
            {
                m_uiLoaded = false;
                GameObject interfaceRoot = GameObject.Find("UI Root (2D)");
                if (interfaceRoot != null) GameObject.DestroyImmediate(interfaceRoot);
            }
        }

        #endregion

    }
}
