using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// One hint; the text is the content of the Hint element.
    /// </summary>
    public class Hint
    {
        [XmlText]
        public string HintText = "";
    }
}
