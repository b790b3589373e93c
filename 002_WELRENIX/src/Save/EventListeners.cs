using System;
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using UnityEngine;

namespace WELRENIX.Save
{
    // Events -----------------------------------------------------------------

    public class EventNewGameStarted : EventBase { }

    /// <summary>
    /// Events here carry no payload, and listeners react to the type alone.
    /// </summary>
    public class GameUnloading : EventBase { }

    public class SaveSystemInitialized : EventBase
    {
        public string Difficulty { get; set; }

        /// <summary>
        /// The difficulty is passed on as given, without checking it against any list.
        /// </summary>
        public SaveSystemInitialized(string difficulty)
        {
            Difficulty = difficulty;
        }
    }

    // Global Stat Container --------------------------------------------------

    /// <summary>
    /// This storage class is meant for data that should be kept regardless of the game state, for instance
    /// achievements, game statistics and checklist progress.
    /// </summary>
    [Serializable]
    public class StatData
    {
        /// <summary>
        /// Obviously, we need build info
        /// </summary>
        public BuildInfo GameBuildInfo = new BuildInfo();

        /// <summary>
        /// Dictionary of achievements.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Achievement")]
        public Dictionary<string, GlobalState> Achievements = new Dictionary<string, GlobalState>();

        /// <summary>
        /// Dictionary of game statistics.
        /// </summary>
        [System.Xml.Serialization.XmlElement("GameStat")]
        public Dictionary<string, GameStat> GameStats = new Dictionary<string, GameStat>();

        /// <summary>
        /// Every dictionary in this class is keyed by a string ID. XmlElement names the single
        /// entries of each collection.
        /// </summary>
        [System.Xml.Serialization.XmlElement("ChecklistProgress")]
        public Dictionary<string, ChecklistProgress> ChecklistsProgress = new Dictionary<string, ChecklistProgress>();
    }
}
