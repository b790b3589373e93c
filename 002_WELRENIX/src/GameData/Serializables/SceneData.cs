using WELRENIX.EventSystem;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /* This contains the persistent data for a scene: which scene it is and which state it is in */

    [Serializable]
    public class SceneData
    {
		/// <summary>
		/// UniqueID must match a Scene.ID for SanityCheck to pass.
		/// </summary>
		[XmlAttribute("unique")]
        public string UniqueID { get; set; } // This matches a scene ID

        public string StateID { get; set; } // This is the state ID that the scene currently contains

		/// <summary>Validate sub-Node data: StateID</summary>
		/// <returns> list of warning messages</returns>
		public List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // The state is checked only when the scene itself exists, so each record gives at most
            // one warning.
            Scene scene = Main.SceneManager.Instance.GetScene(UniqueID);
            if (scene == null)
                warnings.Add("SceneData - Scene " + UniqueID + " not found.");
            else if(scene.GetState(StateID) == null)
                warnings.Add("SceneData - State " + StateID + " not found.");
            return warnings;
        }
    }
}
