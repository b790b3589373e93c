using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.Utility
{
    /// <summary>
    /// The alternative texts of one default message case; DefaultStringGenerator picks one.
    /// </summary>
    public class Message
    {
        [XmlAttribute("case")]
        public string Case;

        [XmlElement("text")]
        public List<string> text = new List<string>();
    }
}
