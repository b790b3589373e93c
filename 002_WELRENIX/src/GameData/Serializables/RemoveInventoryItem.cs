/*
 * Removes an item from the inventory, resolving the configured ID against the interaction through
 * GetTargetID; SanityCheck confirms that a non-empty configured ID maps to a known item.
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
    /// Action which removes an item with the given ID from the inventory.
    /// </summary>
    public class RemoveInventoryItem : Action
    {
        /// <summary>
        /// The id of the item to remove.
        /// </summary>

        [XmlElement("ID")]
        public string ItemID = string.Empty;


        public RemoveInventoryItem() { }
        public RemoveInventoryItem( string id )
        {
            ItemID = id;
        }

        /// <summary>
        /// If GetTargetID yields null or an empty string, nothing is removed and nothing is logged.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            string targetID = GetTargetID(interactionData, ItemID);
            if (!String.IsNullOrEmpty( targetID ) )
            {
                InventoryManager.Instance.RemoveItem( targetID );
            }
        }

        /// <summary>
        /// An empty ItemID produces no message; only a non-empty ID is looked up, through
        /// GetItemFromInstanceID.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (!String.IsNullOrEmpty(ItemID))
            {
                if (ItemManager.Instance.GetItemFromInstanceID(ItemID) == null)
                    problemStrings.Add("RemoveInventoryItem - Item " + ItemID + " not found.");
            }

            return problemStrings;
        }
    }   
}
