/*
 * Root for script functions: each ScriptFunction element becomes one ActionGroup with an ID in the
 * list.
 */
using WELRENIX.EventSystem;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
	[XmlRoot]
    public class ScriptFunctionContainer : IContainer
    {
        [XmlElement("ScriptFunction")] public List<ScriptFunction> ScriptFunctions = new List<ScriptFunction>();
    }
}
