using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// True when an item instance is in the player's inventory. An empty ID means the item comes
    /// from the interaction, as in ConditionItem.
    /// </summary>
    public class ActionConditionInventory : ActionCondition
    {
        [XmlElement("ID")]
        public string ItemID = "";
        public bool Primary = false;

        public override bool Evaluate(InteractionData interactionData)
        {
            string itemToEvaluate = ItemID;
            if (string.IsNullOrEmpty(itemToEvaluate))
            {
                itemToEvaluate = interactionData.PrimaryItem;
                if (!Primary && !string.IsNullOrEmpty(interactionData.SecondaryItem))
                    itemToEvaluate = interactionData.SecondaryItem;
            }
            return InventoryManager.Instance.GetInventoryItem(itemToEvaluate) != null;
        }

        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            if (!string.IsNullOrEmpty(ItemID) && ItemManager.Instance.GetInstanceData(ItemID) == null)
                warnings.Add("ConditionInventory - Item " + ItemID + " not found.");
            return warnings;
        }
    }
}
