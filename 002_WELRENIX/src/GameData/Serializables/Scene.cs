/*
 * Describes a scene read from XML: its ID, number, name, an optional back scene ID and its list of
 * states. GetState returns the first state with a matching ID. SanityCheck checks the back
 * reference and each state, indents any warnings under a header line and ends them with a blank
 * line.
 */
using System.Collections.Generic;
using WELRENIX.Input;
using System.Xml.Serialization;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.Save;

namespace WELRENIX.GameData.Serializables
{
	public class Scene
	{
		[XmlAttribute("id")] public string ID;
		[XmlAttribute("number")] public int Number;
		[XmlAttribute("name")] public string Name;
		[XmlAttribute("back")] public string Back = "";
        [XmlElement("State")] public List<SceneState> States;

        public SceneState GetState(string stateID)
        {
			// The first state with a matching ID wins. A scene without State elements loads with
			// an empty list.
			foreach (SceneState sceneState in States)            
			{
				if (sceneState.ID == stateID)
					return sceneState;
			}
            return null;
        }

        public List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // An empty Back means there is no back scene, so it is not checked.
            if (!string.IsNullOrEmpty(Back) && SceneManager.Instance.GetScene(Back) == null)
                warnings.Add("Back - Scene " + Back + " not found.");
            foreach (SceneState state in States)
                warnings.AddRange(state.SanityCheck());
			if (warnings.Count > 0)
			{
				for (int i = 0; i < warnings.Count; i++) warnings[i] = "    " + warnings[i];
				warnings.Insert(0, "Scene " + ID + " failed the sanity check");
				warnings.Add("");
			}
            return warnings;
        }
    }
}
