/*
 * XML shape of one achievement: ID and ImageID as attributes, Title and Description as child
 * elements.
 */
using System.Xml;
using System.Xml.Serialization;


namespace WELRENIX.GameData.Serializables
{
    public class AchievementData
    {
        [XmlAttribute("ID")]
        public string ID;
        [XmlAttribute("ImageID")]
        public string ImageID;
        [XmlElement("Title")]
        public string Title;
        [XmlElement("Description")]
        public string Description;
    }
}
