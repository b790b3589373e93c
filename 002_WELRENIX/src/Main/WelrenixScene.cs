using System.Collections.Generic;
using System.Linq;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;
using WELRENIX.Sound;
using WELRENIX.Input;

namespace WELRENIX.Main
{
    /// <summary>
    /// A scene object that joins static scene data with saved progress and applies lighting, audio
    /// and GUI changes when its state changes.
    /// </summary>
    public class WelrenixScene : WelrenixBase, ICanHasState
    {
        #region Public Data
        public string ID;
        #endregion

        #region Public Properties
        private Scene m_staticData;
        public Scene StaticData
        {
            get { return m_staticData; }
            protected set { m_staticData = value; }
        }

        private SceneData m_savedData;
        public SceneData SavedData
        {
            get { return m_savedData; }
            protected set { m_savedData = value; }
        }

        private SceneState m_currentState;
        public SceneState CurrentState
        {
            get { return m_currentState; }
            protected set
            {
                // A null state is ignored, so the saved StateID and the current state always
                // match.
                if (value != null)
                {
                    // Writing the ID into SavedData keeps the save in step; SavedData must be set
                    // before any state is assigned.
                    SavedData.StateID = value.ID;
                    m_currentState = value;
                }
            }
        }
        #endregion

        #region Private Data
        private List<WelrenixItem> m_sceneItems;
        private SceneGraphicHandler m_graphicHandler;
        #endregion

        #region Unity Overrides
        protected override void DoAwake()
        {
            StaticData = SceneManager.Instance.GetScene(ID);

            // creates the saveable scene info
            SavedData = SaveSystem.Instance.GetSavedSceneData(ID);

            m_graphicHandler = GetComponentInChildren<SceneGraphicHandler>();
        }

        protected override void DoStart()
        {
            // Items are gathered in Start so that those created during other objects' Awake are
            // included.
            m_sceneItems = GameController.Instance.GetObjects<WelrenixItem>().ToList<WelrenixItem>();

            // Without static or saved data the scene keeps a null state but still reports itself
            // loaded.
            if (StaticData != null && SavedData != null)
            {
                ChangeState(SavedData.StateID);
            }

            SceneManager.Instance.OnSceneLoaded(this);
        }

        protected override void DoDestroy()
        {
            // The room's light leaves with it, as the items' light does.
            if (CurrentState != null) LightingManager.Instance.UpdateRoomLighting(-CurrentState.LightValue);
            SceneManager.Instance.OnSceneUnloaded(this);
        }
        #endregion Unity Overrides

        public virtual void OnTurn()
        {
            if (StaticData != null)
            {
                // Needs CurrentState set; with StaticData present but no state matched yet, this
                // dereferences null.
                EventSystem.EventManager.Instance.Post( new QueueActionEvent( CurrentState.OnTurn, this.ID, null, CommandType.None ) );
            }
        }

        /// <summary>
        /// Changes global state of scene. Will directly set if not yet initialized
        /// </summary>
        public virtual bool ChangeState(string id)
        {
            bool stateUpdated = false;
            // The saved or requested ID must match a state in StaticData; an unknown ID logs an
            // error and returns false.
            SceneState state = StaticData.States.Find(s => s.ID == id);
            if (state != null)
            {
                stateUpdated = true;
                if(m_graphicHandler != null)
                {
                    // Graphics update even when the state is unchanged, so a repeated call still
                    // refreshes visuals.
                    m_graphicHandler.UpdateState(state.ID);
                }
                // Don't want this to run twice
                if (CurrentState == null || state.ID != CurrentState.ID)
                {
                    // Lighting is applied as a delta: removing the old value before adding the new
                    // keeps the total right, e.g. moving from 3 to 5 adds -3 then 5.
                    if (CurrentState != null) LightingManager.Instance.UpdateRoomLighting(-CurrentState.LightValue);
                    CurrentState = state;
                    LightingManager.Instance.UpdateRoomLighting(CurrentState.LightValue);
                    SceneAudioManager.Instance.SetSceneAudio(CurrentState.Audio);
                    GUI.GuiManager.Instance.Post(GUI.GuiMessages.UpdateBackButton, ID);
                }
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Error, "WelrenixScene::ChangeState - Scene was told to change to state with id {0}, but it was not found.", id);
            }
            return stateUpdated;
        }
        
        public string GetUniqueID()
        {
            return ID;
        }

        public ObjectState GetCurrentState()
        {
            return CurrentState;
        }
    }
}
