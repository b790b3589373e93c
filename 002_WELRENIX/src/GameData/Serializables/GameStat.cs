using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// A counted statistic. Global stats also carry the value summed over all players, and Steam
    /// stats are pushed to Steam.
    /// </summary>
    [Serializable]
    public class GameStat
    {
        [XmlAttribute("id")]
        public string ID;
        public int Value = 0;
        public long GlobalValue = 0;
        public bool Global = false;
        public bool Steam = false;
    }

    /// <summary>
    /// XML root of the stat definitions, one element for each stat.
    /// </summary>
    [XmlRoot]
    public class GameStatContainer : IContainer
    {
        [XmlElement("GameStat")]
        public List<GameStat> GameStats = new List<GameStat>();
    }
}
