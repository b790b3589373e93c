/*
 * Removes an item from its scene by resolving its ID against the interaction and calling Remove on
 * the matching WelrenixSceneItem; a failed lookup is logged as an error.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which removes an item with the given id from its scene.
    /// </summary>
    public class RemoveItem : Action
    {
        /// <summary>
        /// ID of the item to remove.
        /// </summary>
        [XmlElement("ID")]
        public string ItemID = string.Empty;

        public RemoveItem() { }


        /// <summary>
        /// Unlike SetAlpha, this touches no stored instance data; only the live scene object is
        /// asked to remove itself.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            string targetID = GetTargetID(interactionData, ItemID);

            WelrenixItem welrenixItem = GetTargetWelrenixItem<WelrenixSceneItem>(targetID);

            if (welrenixItem != null)
            {
                welrenixItem.Remove();
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Attempt to remove invalid item - ID = {0}", targetID);
            }
        }

        /// <summary>
        /// Returns one problem message on every call, so checks flag each use of this action.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();
            problemStrings.Add("RemoveItem - This Action is deprecated or undefined");
            return problemStrings;
        }
    }   
}
