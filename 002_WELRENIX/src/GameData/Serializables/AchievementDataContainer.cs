/*
 * Root of an achievements file, loadable through GameDataLoader because it implements IContainer.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace WELRENIX.GameData.Serializables
{
    [XmlRoot]
    public class AchievementDataContainer : IContainer
    {
        [XmlArray]
        public List<AchievementData> Achievements = new List<AchievementData>();
    }
}
