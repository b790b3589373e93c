using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// One page of a text block window: one text for each label of the window.
    /// </summary>
    public class Page
    {
        [XmlElement("Text")]
        public List<string> Text = new List<string>();
    }

    /// <summary>
    /// XML root of a page file shown by TextBlockWindow.
    /// </summary>
    [XmlRoot]
    public class PageContainer : IContainer
    {
        [XmlElement("Page")]
        public List<Page> Pages = new List<Page>();
    }
}
