/*
 * Records which entry strings of one named checklist have been checked, serialized as a Name
 * element and repeated CheckedEntry elements.
 */
using WELRENIX.GameData;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    [GameDataSerializable]
    [Serializable]
    public class ChecklistProgress
    {
        [XmlElement( "Name" )]
        public string ChecklistName = "";

        [XmlElement( "CheckedEntry")]
        public List< string > CheckedEntries = new List< string >(); 
    }
}
