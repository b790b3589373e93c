using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// XML root of the default strings, one element for each message case.
    /// </summary>
    [XmlRoot]
    public class MessageContainer : IContainer
    {
        [XmlElement("Message")]
        public List<Message> Messages = new List<Message>();
    }
}
