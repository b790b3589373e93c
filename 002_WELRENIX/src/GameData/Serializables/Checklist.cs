/*
 * Defines the XML shape of checklists: each one has an id attribute, a command type, repeated
 * Entry strings and an action group for checked entries, and a root container gathers them as
 * repeated Checklist elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.GameData;
using WELRENIX.Input;

namespace WELRENIX.GameData.Serializables
{
    [GameDataSerializable]
    [Serializable]
    public class Checklist
    {
        [XmlAttribute( "id" )]
        public string ID;
        public CommandType Command = CommandType.None;

        [XmlElement( "Entry" )]
        public List< string > Entries = new List< string >();
        public ActionGroup OnEntryChecked = new ActionGroup();
    }

    [XmlRoot]
    public class ChecklistContainer : IContainer
    {
        [XmlElement("Checklist")]
        public List<Checklist> Checklists = new List<Checklist>();
    }
}
