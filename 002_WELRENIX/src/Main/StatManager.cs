/*
 * Holds the player's persistent statistics, achievements and checklist progress in one StatData.
 * The data is loaded and saved through the ISaveAdapter registered with GameController, in a file
 * named "stats" under the save path. LoadStats must run before Initialize, which merges default
 * stats and checklist definitions into the loaded data. Awarding, clearing, setting, adding and
 * checking off each save at once, and stat changes also post the stat ID to the GUI. Checking off
 * a checklist entry from an interaction or by name returns the actions that checklist lists for a
 * newly checked entry, for the caller to run.
 */
using System.Collections.Generic;
using System.Linq;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;
using WELRENIX.ThirdPartyInterfaces;
using WELRENIX.GUI;
using WELRENIX.Input;

namespace WELRENIX.Main
{
    public sealed class StatManager
    {
        /// <summary>
        /// Built by the static initializer, so the constructor reads SaveManager.Instance.SavePath
        /// no later than the first use of Instance.
        /// </summary>
        private static readonly StatManager m_instance = new StatManager ();
        /// <summary>
        /// Null until LoadStats runs. Most methods check for this and warn or return an empty or
        /// default result, but Initialize, GetChecklistProgress and the checklist check-off read it
        /// directly.
        /// </summary>
        private StatData m_statData;
        private FileData m_statDataFile;

        public static StatManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Checklist definitions by ID, filled only by Initialize and never saved; checked progress
        /// lives in m_statData.
        /// </summary>
        private Dictionary<string, Checklist> Checklists = new Dictionary<string, Checklist>();

        private StatManager()
        {
            m_statDataFile = new FileData ();
            m_statDataFile.FileName = "stats";
            m_statDataFile.Directory = SaveManager.Instance.SavePath;
        }

        /// <summary>
        /// Checklist IDs go through Dictionary.Add, so a repeated ID, including one from a second
        /// call, throws. A default stat is added only when its ID is not already loaded, so saved
        /// values win over container values.
        /// </summary>
        public void Initialize( ChecklistContainer checklists, GameStatContainer gameStats ) {
            foreach ( Checklist checklist in checklists.Checklists ) Checklists.Add( checklist.ID, checklist );

            Debugger.LogFormat( Debugger.Severity.Normal, "GameStats loaded from container: {0}", gameStats.GameStats.Count );
            foreach ( GameStat stat in gameStats.GameStats )
            {
                if ( !m_statData.GameStats.ContainsKey( stat.ID ) ) m_statData.GameStats.Add( stat.ID, stat );
            }
        }

        public void LoadStats()
        {
            Debugger.Log (Debugger.Severity.Normal, "Loading saved stats.");
            ISaveAdapter saveAdapter = GameController.Instance.GetObject<ISaveAdapter> ();
            
            // A null result starts from a new StatData. Either way, the build info is then read
            // from GameBuildInfo.xml one directory up and replaces any loaded value.
            m_statData = saveAdapter.LoadStats( m_statDataFile.FullPath );

            if (m_statData == null) 
            {
                Debugger.Log (Debugger.Severity.Normal, "Could not load game stats from file. Initializing stats from default.");
                m_statData = new StatData ();
            }

            // get the build info from the build info file.
            m_statData.GameBuildInfo = GameDataLoader.LoadDataFromFile<BuildInfo>("../", "GameBuildInfo.xml");
        }
        
        /// <summary>
        /// Returns the adapter's result unchanged; the other methods here call it without looking
        /// at that result.
        /// </summary>
        public bool SaveStats()
        {
            ISaveAdapter saveAdapter = GameController.Instance.GetObject<ISaveAdapter> ();
            return saveAdapter.SaveStats (m_statDataFile.FullPath, m_statData);
        }

        /// <summary>
        /// Replaces all stats, achievements and checklist progress with a new StatData and writes
        /// it at once; the defaults from Initialize are not added again here.
        /// </summary>
        public void ResetStats()
        {
            m_statData = new StatData ();
            SaveStats ();
        }

        /// <summary>
        /// Returns null before LoadStats or without build info; otherwise a new BuildInfo built
        /// from the loaded one.
        /// </summary>
        public BuildInfo GetBuildInfo()
        {
            BuildInfo ret = null;

            if ( m_statData != null && m_statData.GameBuildInfo != null ) ret = new BuildInfo(m_statData.GameBuildInfo);

            return ret;
        }
        
        public GameStat GetStat( string statId )
        {
            GameStat ret = null;

            if( m_statData != null && m_statData.GameStats.ContainsKey( statId ) ) ret = m_statData.GameStats[statId];

            return ret;
        }

        /// <summary>
        /// A missing stat and an unloaded manager both return 0 with a warning, which a caller
        /// cannot tell apart from a stored 0.
        /// </summary>
        public int GetStatValue( string statId )
        {
            int ret = 0;
            if (m_statData != null) 
            {
                if ( m_statData.GameStats.ContainsKey( statId ) ) ret = m_statData.GameStats[statId].Value;
                else Debugger.LogFormat(Debugger.Severity.Warning, "No Stat with id {0} found.", statId);
            }
            else 
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "StatManager::GetStatValue - StatManager not initialized, could not retrieve stat value.");
            }
            return ret;
        }


        /// <summary>
        /// Returns a new GlobalState for every stored achievement whatever its Value, so one
        /// cleared to "false" is included too.
        /// </summary>
        public List<GlobalState> GetAwardedAchievements()
        {
            List<GlobalState> ret = new List<GlobalState>();
            if (m_statData != null) {
                foreach (GlobalState state in m_statData.Achievements.Values) {
                    ret.Add(new GlobalState(state));
                }
            }

            return ret;
        }

        public List<GameStat> GetGameStats()
        {
            List<GameStat> ret = new List<GameStat>();
            if ( m_statData != null )
            {
                ret.AddRange(m_statData.GameStats.Values);
            }

            return ret;
        }

        /// <summary>
        /// Only stats flagged Global; the list is empty before LoadStats.
        /// </summary>
        public List<GameStat> GetGlobalGameStats()
        {
            List<GameStat> ret = new List<GameStat>();
            if ( m_statData != null )
            {
                foreach ( GameStat stat in m_statData.GameStats.Values )
                {
                    if ( stat.Global ) ret.Add( stat );
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Stores the string "true", creating the entry if needed, and saves. Returns false only
        /// when LoadStats has not run.
        /// </summary>
        public bool AwardAchievement( string achievementID )
        {
            if ( m_statData != null ) {
                if ( m_statData.Achievements.ContainsKey( achievementID ) ) m_statData.Achievements[achievementID].Value = "true";
                else
                {
                    GlobalState state = new GlobalState(achievementID, "true");
                    m_statData.Achievements.Add(achievementID, state);
                }

                SaveStats();
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "StatManager::AwardAchievement - StatManager not initialized, could not award achievement.");
            }
            return m_statData != null;
        }

        /// <summary>
        /// Null means the achievement was never stored or nothing is loaded; a cleared achievement
        /// reads "false".
        /// </summary>
        public string GetAchievementStatus( string achievementID )
        {
            string ret = null;
            if ( m_statData != null && m_statData.Achievements.ContainsKey( achievementID ) )
            {
                ret = m_statData.Achievements[achievementID].Value;
            }
            return ret;
        }

        /// <summary>
        /// An unknown ID stays absent, but the data is saved anyway.
        /// </summary>
        public void ClearAchievement( string achievementID )
        {
            if ( m_statData != null ) {
                if ( m_statData.Achievements.ContainsKey( achievementID ) ) m_statData.Achievements[achievementID].Value = "false";
                SaveStats();
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "StatManager::ClearAchievements - StatManager not initialized, could not clear achievements.");
            }
        }

        /// <summary>
        /// Unknown stat IDs are ignored without a warning, so only stats that came from the save or
        /// from Initialize can be set.
        /// </summary>
        public void SetStatValue( string statId, int value )
        {
            if ( m_statData != null ) {
                if ( m_statData.GameStats.ContainsKey( statId ) ) {
                    m_statData.GameStats[statId].Value = value;
                    SaveStats();
                    GuiManager.Instance.Post<string>(GuiMessages.SetStatValue, statId);
                }
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "StatManager::SetStatValue - StatManager not initialized, could not set stat value.");
            }
        }

        /// <summary>
        /// Adds to the stored value, so 5 plus 3 stores 8, then saves and posts the same GUI
        /// message as SetStatValue.
        /// </summary>
        public void AddStatValue( string statId, int value )
        {
            if ( m_statData != null ) {
                if ( m_statData.GameStats.ContainsKey( statId ) )
                {
                    m_statData.GameStats[statId].Value += value;
                    SaveStats();
                    GuiManager.Instance.Post<string>(GuiMessages.SetStatValue, statId);
                }
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "StatManager::AddStatValue - StatManager not initialized, could not add to stat value.");
            }
        }

        public List<string> GetChecklistNames()
        {
            return Checklists.Keys.ToList();
        }

        public Checklist GetChecklist( string checklistID )
        {
            Checklist ret = null;
            if ( Checklists.ContainsKey( checklistID ) ) ret = Checklists[checklistID];

            return ret;
        }

        public ChecklistProgress GetChecklistProgress( string checklistID )
        {
            ChecklistProgress progress = null;
            if ( m_statData.ChecklistsProgress.ContainsKey( checklistID ) ) progress = m_statData.ChecklistsProgress[checklistID];

            return progress;
        }

        /// <summary>
        /// The target is the secondary item when the interaction is flipped and the primary item
        /// otherwise, and an empty list comes back if that target is null. The same ID is looked up
        /// as an item instance and as a scene, and for each checklist bound to this command every
        /// lookup that exists is checked off.
        /// </summary>
        public List<Action> UpdateAutomaticChecklists( CommandType command, InteractionData interactionData )
        {
            List<Action> ret = new List<Action>();

            if ( interactionData.PrimaryItem == null || ( interactionData.Flipped && interactionData.SecondaryItem == null ) ) return ret;

            string itemToCheck = interactionData.Flipped ? interactionData.SecondaryItem : interactionData.PrimaryItem;

            // is the primary item a scene?
            Scene scene = SceneManager.Instance.GetScene( itemToCheck );
            ItemInstance instance = ItemManager.Instance.GetInstanceData( itemToCheck );

            foreach ( Checklist checklist in Checklists.Values )
            {
                if ( checklist.Command == command )
                {
                    if ( instance != null ) ret.AddRange(CheckEntryOffList( checklist, itemToCheck, interactionData ));
                    if ( scene != null ) ret.AddRange( CheckEntryOffList( checklist, scene.ID, interactionData ) );
                }
            }

            return ret;
        }

        /// <summary>
        /// An unknown checklist ID logs a warning and returns an empty list.
        /// </summary>
        public List<Action> CheckEntryOffList( string checklistID, string entry, InteractionData interactionData = null )
        {
            List<Action> ret = new List<Action>();
            Checklist checklist = GetChecklist( checklistID );
            if ( checklist != null )
            {
                ret.AddRange( CheckEntryOffList( checklist, entry, interactionData ) );
            }
            else {
                Debugger.LogFormat( Debugger.Severity.Warning, "Checklist with name {0} not found.", checklistID );
            }

            return ret;
        }

        /// <summary>
        /// Actions come back only the first time an entry is checked; an entry not on the
        /// checklist, or already checked, returns an empty list. Example: with entries A and B,
        /// checking B and then A leaves CheckedEntries sorted as A, B and returns the
        /// OnEntryChecked actions both times, while checking A again returns nothing. A checklist's
        /// progress record is created on its first check.
        /// </summary>
        private List<Action> CheckEntryOffList( Checklist checklist, string entry, InteractionData interactionData = null )
        {
            List<Action> ret = new List<Action>();

            bool found = checklist.Entries.Contains( entry );

            if ( found )
            {
                bool hasChecklistProgress = m_statData.ChecklistsProgress.ContainsKey( checklist.ID );
                if ( !hasChecklistProgress ) m_statData.ChecklistsProgress.Add( checklist.ID, new ChecklistProgress() );

                ChecklistProgress progress = m_statData.ChecklistsProgress[checklist.ID];
                if ( !progress.CheckedEntries.Contains( entry ) )
                {
                    progress.CheckedEntries.Add( entry );
                    progress.CheckedEntries.Sort();

                    ret.AddRange( checklist.OnEntryChecked.Actions );
                    SaveStats();

                    Debugger.LogFormat( Debugger.Severity.Normal, "Entry {0} found and checked off Checklist {1}", entry, checklist.ID );
                }
            }

            return ret;
        }
    }
}
