/*
 * Posts a SetUiVisibilityEvent that shows or hides the whole UI or a comma-separated list of named
 * UI objects, with an optional fade.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.GUI.Events;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which shows or hides the UI, or the listed UI objects.
    /// </summary>
    public class SetUIVisibility : Action
    {
        [XmlElement("Visible")]
        public Boolean isVisible = false;
        public float FadeDuration = -1.0f;
        public string UIObjects = string.Empty;

        /// <summary>
        /// No objects and FadeDuration at exactly -1 sends the one-argument event; any other
        /// duration sends a null list. Example: "a, b" splits into "a" and " b", since Split keeps
        /// spaces.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            if ( String.IsNullOrEmpty(UIObjects) && FadeDuration == -1.0f)
            {
                EventManager.Instance.Post( new SetUiVisibilityEvent( isVisible ) );
            }
            else if ( String.IsNullOrEmpty( UIObjects ) )
                EventManager.Instance.Post( new SetUiVisibilityEvent( isVisible, FadeDuration, null ) );

            else
                EventManager.Instance.Post(new SetUiVisibilityEvent(isVisible, FadeDuration, new List<string>(UIObjects.Split(',') ) ) );
        }
    }
}
