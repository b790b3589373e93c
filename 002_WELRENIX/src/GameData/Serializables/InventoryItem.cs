/*
 * InventoryItem.cs
 * Information on each item in the user's inventory
 */

using System;
using WELRENIX.Main;
using WELRENIX.Input;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
	[Serializable]
	public class InventoryItem
	{
		public string UniqueID { get; set; } // This matches an ItemInstance specific to a player
		/// <summary>
		/// Looked up through ItemManager on every read rather than stored, so it follows the
		/// instance's current state.
		/// </summary>
		public string CurrentStateId {
			get {
				return ItemManager.Instance.GetInstanceData(UniqueID).StateID;
			}
		}
		public string Category = "default";
		public bool Equipped = false;
		/// <summary>
		/// Leaves UniqueID unset and keeps Category as "default".
		/// </summary>
		public InventoryItem() { }

		public InventoryItem(string uniqueId, string category)
		{
			UniqueID = uniqueId;
			Category = category;
		}

        /// <summary>
        /// Goes from UniqueID to the instance, then to its StaticID, then to the shared Item
        /// definition. Each step calls ItemManager again.
        /// </summary>
        public Item GetItem()
        {
            return ItemManager.Instance.GetItem(GetStaticID());
        }

        public string GetStaticID()
        {
            return GetInstance().StaticID;
        }

        public ItemInstance GetInstance()
        {
            return ItemManager.Instance.GetInstanceData(UniqueID);
        }
    }
}
