namespace WELRENIX.Save
{
    using UnityEngine;
    
    using System;
    using System.Collections.Generic;

    using GameData.Serializables;
	using System.IO;
	using ThirdPartyInterfaces;
	using EventSystem;
	using Main;
	using System.Linq;
	using Input;
	using Stats;
	using Utility;

	/// <summary>
	/// Handles saving and loading the current state of the game.
	/// </summary>
	public class SaveSystem
	{
        //#############################################
        /// <summary> The persisted game data. </summary>
        private PersistedData m_persistedData;
        /// <summary> Handle to the singleton. </summary>
        private static readonly SaveSystem m_instance = new SaveSystem();

        private StatData m_statData = new StatData();

        /// <summary>
        /// Set while an autosave is waiting for the next completed action queue.
        /// </summary>
        private bool m_preparedToAutoSave = false;
        /// <summary>
        /// Turn count at the time the current data was loaded or last saved; -1 means no game is
        /// active.
        /// </summary>
        private int m_startingTurnCount = -1;

        //#############################################
        /// <summary>
        /// Prevents a default instance of the <see cref="SaveSystem"/> class from being created.
        /// </summary>
        private SaveSystem()
        {

        }

        //#############################################
        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static SaveSystem Instance
        {
            get
            {
                return m_instance;
            }
        }

        //#############################################
        /// <summary>
        /// Gets a value indicating whether the singleton has been initialized.
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        public bool Initialized
        {
            get
            {
                return m_persistedData != null;
            }
        }

        //#############################################
        /// <summary>
        /// This is indicative of the state of the save being dirty. If the currently running save has a different number of turns than we started with then we need to resave.
        /// </summary>
        /// <value><c>true</c> if this instance is save dirty; otherwise, <c>false</c>.</value>
        public bool IsSaveDirty
        {
			get
			{
				// No game, or no baseline, counts as clean. Example: loaded at 40 turns and now at
				// 43, so the save stays dirty until the next Save.
				if (m_persistedData == null || m_startingTurnCount == -1)
					return false;

				return m_startingTurnCount != m_persistedData.NumTurns;
			}
        }

		//#############################################
		public PersistedData Data
		{
			get { return m_persistedData; }
		}

        //#############################################
        /// <summary>
        /// Gets the total number of turns in the current save state.
        /// </summary>
        /// <value>The num turns.</value>
        public int NumTurns
        {
            get
            {
                // Requires Initialize; before it, or after Clear, the data is null.
                return m_persistedData.NumTurns;
            }
        }

        //#############################################
        /// <summary>
        /// Updates the turn count by the given amount.
        /// </summary>
        /// <param name="amount">Amount.</param>
        public void UpdateTurnCount(int amount)
        {
            // A zero change is ignored, so listeners never receive a TurnCountChanged that changes
            // nothing.
            if (amount == 0)
                return;
            
            m_persistedData.NumTurns += amount;
            
			// Posted immediately, so listeners see the new total before this method returns.
			EventManager.Instance.PostImmediately(new TurnCountChanged(m_persistedData.NumTurns, amount));
        }

        //#############################################
        /// <summary>
        /// Initializes a fresh save game.
        /// </summary>
        /// <param name="data">Data.</param>
        public void Initialize(PersistedData data)
        {
            m_persistedData = data;
			// Loading or starting fresh resets the baseline, so a game that was just loaded is not
			// dirty.
			m_startingTurnCount = m_persistedData.NumTurns;

            // Data may arrive without turn counters; an empty list is ensured before
            // TurnManager.Initialize and the initialized event run.
            if (m_persistedData.TurnCounters == null)
                m_persistedData.TurnCounters = new List<TurnCounter>();

            TurnManager.Instance.Initialize();
			EventManager.Instance.PostImmediately(new SaveSystemInitialized(m_persistedData.Difficulty));
        }

        //#############################################
        /// <summary>
        /// Clears the save system data and unprepares it for autosave.
        /// </summary>
        public void Clear()
        {
			// Unsubscribes first, so a pending autosave cannot fire against cleared data.
			UnprepareToAutosave();
            m_startingTurnCount = -1;
            m_persistedData = null;
        }

        //#############################################
        /// <summary>
        /// Saves the current game using the specified save info.
        /// </summary>
        /// <param name="saveInfo">Save info.</param>
        public void Save(GameSave saveInfo)
        {
			// A manual save cancels any pending autosave.
			UnprepareToAutosave();

            var interfaceObj = GameController.Instance.GetObject<ISaveAdapter>();

            interfaceObj.SaveGame(saveInfo, this.Data);
			// The new baseline keeps IsSaveDirty false until more turns pass.
			m_startingTurnCount = Data.NumTurns;
        }

        //#############################################
        /// <summary>
        /// Loads the specified game save.
        /// </summary>
        /// <param name="saveInfo">Save info.</param>
        public void Load(GameSave saveInfo)
        {
			UnprepareToAutosave();

			var interfaceObj = GameController.Instance.GetObject<ISaveAdapter>();
			PersistedData persistedData = interfaceObj.LoadGame(saveInfo);

			// Initialize replaces all current data and the turn baseline with the loaded ones.
			Initialize(persistedData);
        }

		/// <summary>
		/// One-shot: the autosave runs only on the next ActionQueueCompletedEvent, because the
		/// handler unsubscribes itself.
		/// </summary>
		public void PrepareToAutosave()
		{
			m_preparedToAutoSave = true;
			EventManager.Instance.Subscribe<ActionQueueCompletedEvent>(OnActionQueueCompleted);
		}

		public void UnprepareToAutosave()
		{
			// The flag limits unsubscribing to once per subscription, so repeated calls do
			// nothing.
			if(m_preparedToAutoSave)
			{
				m_preparedToAutoSave = false;
				EventManager.Instance.Unsubscribe<ActionQueueCompletedEvent>(OnActionQueueCompleted);
			}
		}

        public void OnActionQueueCompleted(ActionQueueCompletedEvent e)
        {
			// Unsubscribed first, so the autosave below runs once per PrepareToAutosave.
			UnprepareToAutosave();

			var save = new GameSave();
            // Every autosave uses the fixed ID Autosave, and its thumbnail is saved under that
            // same ID.
            save.ID = "Autosave";
			save.Player = "Default";
			save.Location = SceneManager.Instance.CurrentScene.Name;
			save.Difficulty = Data.Difficulty;
			save.TotalPlayTime = Data.TotalPlayTime;
			save.Turns = Data.NumTurns;
            save.Info = new FileData();
			save.Info.FileName = save.ToString();
            save.Info.Extension = ".welrenix";
            save.Info.Directory = SaveManager.Instance.SavePath;

            // The thumbnail comes from the camera named SceneCamera. It is captured at 1920x1080,
            // scaled by 0.15 to 288x162, and written before the game data is saved.
            var snapshot = new Utility.Snapshot(Camera.allCameras.ToList().Find(c => c.name == "SceneCamera"));
            snapshot.Take(1920, 1080, TextureFormat.RGB24);
            snapshot.Scale(0.15f);
            snapshot.Save(save.ID);
            snapshot.Cleanup();

			Save(save);
        }

        //#############################################
        /// <summary>
        /// Determined if an item exists in the current save state.
        /// </summary>
        /// <returns><c>true</c>, if item was used, <c>false</c> otherwise.</returns>
        /// <param name="uniqueID">Unique ID.</param>
        public bool HasItem(string uniqueID)
        {
			if (!string.IsNullOrEmpty(uniqueID) && Initialized)
			{
                return m_persistedData.ItemData.ContainsKey(uniqueID);
			}

			return false;
        }

        //#############################################
        /// <summary>
        /// Gets an instance of item data for a scene object.
        /// </summary>
        /// <returns>The item data.</returns>
        /// <param name="uniqueID">Unique ID.</param>
        public ItemInstance GetSavedItemData(string uniqueID)
        {
            if (Initialized && m_persistedData.ItemData.ContainsKey(uniqueID))
            {
                return m_persistedData.ItemData[uniqueID];
            }

            return null;
        }

        //#############################################
        /// <summary>
        /// Determined if a global state exists in the current save state.
        /// </summary>
        /// <returns><c>true</c>, if global state exists, <c>false</c> otherwise.</returns>
        /// <param name="globalStateID">Global state ID.</param>
        public bool HasGlobalState(string globalStateID)
        {
            if (!string.IsNullOrEmpty(globalStateID) && Initialized)
            {
                return m_persistedData.GlobalStateData.ContainsKey(globalStateID);
            }

            return false;
        }

        //#############################################
        /// <summary>
        /// Gets an instance of global state data.
        /// </summary>
        /// <returns>The global state.</returns>
        /// <param name="globalStateID">Global state ID.</param>
        public GlobalState GetGlobalState(string globalStateID)
        {
            // Unlike GetSavedItemData, a miss here is logged as an error; both methods return null
            // on a miss.
            if (Initialized && m_persistedData.GlobalStateData.ContainsKey(globalStateID))
            {
                return m_persistedData.GlobalStateData[globalStateID];
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Error, "No GlobalState with id {0} found.", globalStateID);
            }

            return null;
        }

        //#############################################
        /// <summary>
        /// Determined if scene data exists in the current save state.
        /// </summary>
        /// <returns><c>true</c>, if scene data was used, <c>false</c> otherwise.</returns>
        /// <param name="uniqueID">Unique ID.</param>
        public bool HasSceneData(string uniqueID)
        {
            if (!string.IsNullOrEmpty(uniqueID) && Initialized)
            {
                return m_persistedData.SavedSceneData.ContainsKey(uniqueID);
            }

            return false;
        }

        //#############################################
        /// <summary>
        /// Gets an instance of serialized data for a scene object. If it does not exist, a new instance is made and returned.
        /// </summary>
        /// <returns>The scene data.</returns>
        /// <param name="uniqueID">Unique ID.</param>
        public SceneData GetSavedSceneData(string uniqueID)
        {
            // A missing non-empty ID gets a new entry in state default, and it is stored so later
            // calls return the same object. An empty ID, or no data, returns null.
            SceneData sceneData = null;

            if (Initialized && m_persistedData.SavedSceneData.ContainsKey(uniqueID))
            {
                sceneData = m_persistedData.SavedSceneData[uniqueID];
            }
            else if (Initialized && uniqueID != string.Empty)
            {
                sceneData = new SceneData();
                sceneData.UniqueID = uniqueID;
                sceneData.StateID = "default";
                m_persistedData.SavedSceneData.Add(uniqueID, sceneData);
            }

            return sceneData;
        }
    }
}
