/*
 * Posts a named GUI message through GuiManager with zero, one or two string parameters, replacing
 * the "#instance" token in each parameter with the target instance ID.
 */
using System;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which posts a named message with optional parameters to the GUI.
    /// </summary>
    public class PostGuiMessage : Action
    {
        public string Name;
        public string Parameter1 = null;
        public string Parameter2 = null;

        /// <summary>
        /// Null checks pick the Post overload, and Parameter2 is ignored whenever Parameter1 is
        /// null. Example: Parameter1 "#instance_open" with target "door" posts "door_open".
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            if (Parameter1 == null)
            {
                GuiManager.Instance.Post(Name);
            }
            else
            {
                string thisInstance = GetTargetID(interactionData);

                string parameter1 = Parameter1.Replace("#instance", thisInstance);
                if (Parameter2 == null)
                {
                    GuiManager.Instance.Post<string>(Name, parameter1);
                }
                else
                {
                    string parameter2 = Parameter2.Replace("#instance", thisInstance);

                    GuiManager.Instance.Post<string, string>(Name, parameter1, parameter2);
                }
            }
        }
    }   
}
