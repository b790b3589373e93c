/*
 * An ActionGroup with an ID read from the id attribute.
 */
using WELRENIX.EventSystem;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    public class ScriptFunction : ActionGroup
    {
        [XmlAttribute("id")]
        public string ID;
    }
}
