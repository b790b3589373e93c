namespace WELRENIX.Save
{
    using System.Collections.Generic;

    using GameData.Serializables;

    /// <summary>
    /// Provides storage for game save data.
    /// </summary>
    [System.Serializable]
    public class PersistedData
    {
        //###############################################
        /// <summary> Collection of persistent ItemInstance objects in the game. </summary>
        private Dictionary<string, ItemInstance> m_itemData;
        /// <summary> Gets or sets the dictionary of game object states. </summary>
        public Dictionary<string, ItemInstance> ItemData
        {
            get { return m_itemData; }
            set { m_itemData = value; }
        }

        //###############################################
        /// <summary> Collection of persistent global state objects in the game. </summary>
        private Dictionary<string, GlobalState> m_globalStateData;
        /// <summary> Gets or sets the dictionary of global states. </summary>
        public Dictionary<string, GlobalState> GlobalStateData
        {
            get { return m_globalStateData; }
            set { m_globalStateData = value; }
        }

        //###############################################
        /// <summary> Collection of persistent scene data objects in the game. </summary>
        private Dictionary<string, SceneData> m_savedSceneData;
        /// <summary> Gets or sets the dictionary of persistent game objects. </summary>
        public Dictionary<string, SceneData> SavedSceneData
        {
            get { return m_savedSceneData; }
            set { m_savedSceneData = value; }
        }

        //###############################################
        /// <summary> Collection of identifiers for the current quick slots state. </summary>
        private List<string> m_quickSlotIDs;
        /// <summary> Gets or sets the list of identifiers for the current quick slots. </summary>
        public List<string> QuickSlotIDs
        {
            get { return m_quickSlotIDs; }
            set { m_quickSlotIDs = value; }
        }

        //###############################################
        /// <summary> Collection of states for the current quick slots. </summary>
        private List<string> m_quickSlotStates;
        /// <summary> Gets or sets the list of states for the current quick slots. </summary>
        public List<string> QuickSlotStates
        {
            get { return m_quickSlotStates; }
            set { m_quickSlotStates = value; }
        }

        //###############################################
        /// <summary> Collection of identifiers for all map objects found. </summary>
        private List<string> m_mapObjects;
        /// <summary> Gets or sets the list of identifiers for the found map objects. </summary>
        public List<string> MapObjects
        {
            get { return m_mapObjects; }
            set { m_mapObjects = value; }
        }

        //###############################################
        /// <summary> Collection of identifiers for all map panels found. </summary>
        private List<string> m_mapPanels;
        /// <summary> Gets or sets the list of identifiers for the found map panels. </summary>
        public List<string> MapPanels
        {
            get { return m_mapPanels; }
            set { m_mapPanels = value; }
        }

        //###############################################
        /// <summary> Collection of inventory items that persist between scenes. </summary>
        private List<InventoryItem> m_inventoryItems;
        /// <summary> Gets or sets the list of inventory items. </summary>
        public List<InventoryItem> InventoryItems
        {
            get { return m_inventoryItems; }
            set { m_inventoryItems = value; }
        }

        //###############################################
        /// <summary> List of turn counter states/phases; if null it will be rebuilt at runtime. </summary>
        private List<TurnCounter> m_turnCounters;
        /// <summary> Gets or sets the counters associated with the game turn. </summary>
        public List<TurnCounter> TurnCounters
        {
            get { return m_turnCounters; }
            set { m_turnCounters = value; }
        }

        //###############################################
        /// <summary> Current turn count for this save state. </summary>
        private int m_numTurns;
        /// <summary> Gets or sets the turn count for this save state. </summary>
        public int NumTurns
        {
            get { return m_numTurns; }
            set { m_numTurns = value; }
        }

        //###############################################
        /// <summary> Total playtime for this save state. </summary>
        private PlayTime m_totalPlayTime;
        /// <summary> Gets or sets the total play time. </summary>
        public PlayTime TotalPlayTime
        {
            get { return m_totalPlayTime; }
            set { m_totalPlayTime = value; }
        }

        //###############################################
        /// <summary> Unique ID of the current scene at time of save. </summary>
        private string m_currentSceneID;
        /// <summary> Gets or sets the unique id of the current scene being played. </summary>
        public string CurrentSceneID
        {
            get { return m_currentSceneID; }
            set { m_currentSceneID = value; }
        }

        //###############################################
        /// <summary> Unique ID of the current active torch. </summary>
        private string m_activeTorchID;
        /// <summary> Gets or sets the unique id of the current active torch. </summary>
        public string ActiveTorchID
        {
            get { return m_activeTorchID; }
            set { m_activeTorchID = value; }
        }

        //###############################################
        /// <summary> Difficulty level of the current game. </summary>
        private string m_difficulty;
        /// <summary> Gets or sets the difficulty of the current game. </summary>
        public string Difficulty
        {
            get { return m_difficulty; }
            set { m_difficulty = value; }
        }

        //###############################################
        /// <summary>
        /// Instantiates a new instance of the <see cref="WELRENIX.Save.PersistedData"/> class.
        /// </summary>
        public PersistedData()
        {
            // Only the dictionaries and the map and inventory lists are created here.
            // QuickSlotIDs, QuickSlotStates, TurnCounters and TotalPlayTime stay null until
            // assigned, and SaveSystem.Initialize supplies an empty TurnCounters list when it
            // finds null.
            m_itemData = new Dictionary<string, ItemInstance>();
            m_globalStateData = new Dictionary<string, GlobalState>();
            m_savedSceneData = new Dictionary<string, SceneData>();
            m_mapObjects = new List<string>();
            m_mapPanels = new List<string>();
            m_inventoryItems = new List<InventoryItem>();
        }

        //###############################################
        /// <summary>
        /// Initializes a new, partially deserialized, PersistedData object.
        /// </summary>
        /// <param name="itemInstances">Item instances.</param>
        /// <param name="globalStates">Game states</param>
        /// <param name="savedSceneData">Saved scene data.</param>
        public void Initialize(List<ItemInstance> itemInstances, List<GlobalState> globalStates, List<SceneData> savedSceneData, bool update = false)
        {
            // Add all item instances
            foreach (var instance in itemInstances)
            {
                // Keys are unique IDs, so the first entry with a given ID wins. With update set, a
                // repeated ID keeps the existing instance and takes only the incoming StaticID.
                // Without update, the repeat is dropped with a warning. All three lists must be
                // non-null, since enumerating a null list throws.
                if (!m_itemData.ContainsKey(instance.UniqueID))
                {
                    m_itemData.Add(instance.UniqueID, instance);
                }
                else if (update)
                {
                    // Allow missing ITEM instance statics to be updated
                    if (m_itemData[instance.UniqueID].StaticID != instance.StaticID)
                        m_itemData[instance.UniqueID].StaticID = instance.StaticID;
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "A unique item with id {0} already exists. Check ItemInstances.xml for duplicates.", instance.UniqueID);
                }
            }

            // Add all global states
            foreach (var state in globalStates)
            {
                // With update set, a repeated global state is skipped silently and the stored
                // value is kept. Unlike items, nothing is copied across.
                if (!m_globalStateData.ContainsKey(state.ID))
                {
                    m_globalStateData.Add(state.ID, state);
                }
                else if (!update)
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "A global state with id {0} already exists. Check GlobalStates.xml for duplicates.", state.ID);
                }
            }

            // Add all scene data
            foreach (var sceneData in savedSceneData)
            {
                // Same rule as global states: the first scene data with an ID stays, and repeats
                // are warned about only outside update mode.
                if (!m_savedSceneData.ContainsKey(sceneData.UniqueID))
                {
                    m_savedSceneData.Add(sceneData.UniqueID, sceneData);
                }
                else if (!update)
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "Saved scene data with id {0} already exists. Check SceneData.xml for duplicates.", sceneData.UniqueID);
                }
            }
        }

        //###############################################
        /// <summary>
        /// Convenience method to add/update global state data.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="value">Value.</param>
        public void AddOrUpdateGlobalState(string id, string value)
        {
            // An existing state is changed in place rather than replaced, so any caller already
            // holding that GlobalState object sees the new value.
            if (!m_globalStateData.ContainsKey(id))
            {
                m_globalStateData.Add(id, new GlobalState(id, value));
            }
            else
            {
                m_globalStateData[id].Value = value;
            }
        }

        //###############################################
        /// <summary>
        /// Produces a list of states that are suspect. This is usually if an object state has been set to unlocked, visible or looted when other 
        /// objects that rely on it are not also in an unlocked or visible state.
        /// </summary>
        /// <returns>The check.</returns>
        public List<string> SanityCheck()
        {
            // The result is a flat list of lines: a header per section, each entry's own findings,
            // then a blank line. Global states are not checked. Example with one item finding and
            // no scene findings: header, finding, blank, header, blank.
            var items = new List<string>();

            items.Add("*****ItemInstances*****");
            foreach (var item in m_itemData.Values)
                items.AddRange(item.SanityCheck());

            items.Add("");
            items.Add("*****SceneData*****");
            foreach (var obj in m_savedSceneData.Values)
                items.AddRange(obj.SanityCheck());

            items.Add("");
            return items;
        }
    }
}
