/*
 * Unequips an item by posting an EventItemEquip for the resolved target and body part with an
 * empty third argument, after a timed request to force a UI object into view.
 */
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which unequips an item
    /// </summary>
    public class UnEquipItem : Action
    {
        [XmlElement("ID")]
        public string ItemID = string.Empty;
        public string BodyPart;

        public override void Execute(InteractionData interactionData)
        {
            string targetID = GetTargetID(interactionData, ItemID);
            // Requests that the "thyself" UI object be force-shown, with 5.0 as the time argument,
            // before the equip event is posted.
            GuiManager.Instance.Post<string, float>(GuiMessages.ForceShowUIObjectTimed, "thyself", 5.0f);
            EventManager.Instance.Post(new EventItemEquip(targetID, BodyPart, String.Empty));
        }
        /// <summary>
        /// Only a non-empty ItemID is looked up; BodyPart is not checked.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (!String.IsNullOrEmpty(ItemID))
            {
                if (ItemManager.Instance.GetInstanceData(ItemID) == null)
                    problemStrings.Add("UnEquipItem - Item " + ItemID + " not found.");
            }

            return problemStrings;
        }
    }
}
