/*
 * Makes a scene item fully visible through SetAlpha's shared path, forcing alpha to 1 while
 * keeping the configured fade duration.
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
    /// Action which makes an item with the given id fully visible.
    /// </summary>
    public class ShowItem : SetAlpha
    {
        public ShowItem() { }
        public ShowItem( string objectID )
        {
            ItemID = objectID;
        }

        /// <summary>
        /// Value is ignored here; with Clickable unset, alpha 1 also makes the item clickable.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            SetItemAlpha(interactionData, 1.0f, FadeDuration);
        }

        /// <summary>
        /// Checks only that a non-empty ItemID has instance data, without SetAlpha's range check on
        /// Value.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (!String.IsNullOrEmpty(ItemID))
            {
                if (ItemManager.Instance.GetInstanceData(ItemID) == null)
                    problemStrings.Add("ShowItem - Item " + ItemID + " not found.");
            }

            return problemStrings;
        }
    }   
}
