/*
 * Sets the use count on a target item's stored instance data to a fixed amount; the target ID is
 * resolved against the interaction, and an unknown target is logged as an error.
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
    /// Action which sets the UseCount for the specified item instance
    /// </summary>
    public class SetUseCount : Action
    {
        [XmlElement("ID")]
        public string ItemID = string.Empty;
        public Int32 Amount = 0;

        /// <summary>
        /// Amount replaces the count outright instead of adding to it, and no range is enforced, so
        /// a negative Amount is stored as given.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            string targetID = GetTargetID(interactionData, ItemID);
            ItemInstance targetItemInstance = ItemManager.Instance.GetInstanceData(targetID);
            if (targetItemInstance != null)
            {
                targetItemInstance.UseCount = Amount;
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Attempt to change UseCount of invalid object - TargetID = {0}", targetID);
            }
        }

        /// <summary>
        /// Checks only the configured ItemID; the target that GetTargetID returns in Execute can
        /// still be unknown and reach the error log.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (!String.IsNullOrEmpty(ItemID))
            {
                if (ItemManager.Instance.GetInstanceData(ItemID) == null)
                    problemStrings.Add("SetUseCount - Item " + ItemID + " not found.");
            }

            return problemStrings;
        }
    }   
}
