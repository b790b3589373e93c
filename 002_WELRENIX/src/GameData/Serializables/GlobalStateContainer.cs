/*
 * Root for reading global states: each GlobalState element becomes one entry in the list.
 */
using UnityEngine;
using System.Xml.Serialization;
using WELRENIX.Input;
using System.Collections.Generic;

namespace WELRENIX.GameData.Serializables
{
    [XmlRoot]
    public class GlobalStateContainer : IContainer
    {
        [XmlElement("GlobalState")]
        public List<GlobalState> GlobalStates = new List<GlobalState>();
    }
}
