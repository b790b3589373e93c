/*
 * Makes a scene item invisible through SetAlpha's shared alpha path, forcing the alpha to zero
 * while keeping the configured fade duration.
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
    /// Action which hides an item with the given id by setting its alpha to zero.
    /// </summary>
    public class HideItem : SetAlpha
    {
        public HideItem() { }
        public HideItem( string objectID )
        {
            ItemID = objectID;
        }

        /// <summary>
        /// Value is ignored here; with Clickable unset, the zero alpha also makes the item
        /// unclickable.
        /// </summary>
        public override void Execute(InteractionData interactionData)
        {
            SetItemAlpha(interactionData, 0.0f, FadeDuration);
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
                    problemStrings.Add("HideItem - Item " + ItemID + " not found.");
            }

            return problemStrings;
        }
    }   
}
