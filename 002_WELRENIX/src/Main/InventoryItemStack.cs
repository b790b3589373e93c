/*
 * Groups the unique IDs of items that share a static ID and a state ID. Quantity is the number of
 * IDs held, and FirstItem is the oldest remaining ID, or null when the stack is empty.
 */
#region Usings

using System.Collections.Generic;

#endregion

namespace WELRENIX.Main
{
    public class InventoryItemStack
    {
        #region Properties

        //static id
        public string StaticID { get; set; }

        //state id
        public string StateID { get; set; }

        public int Quantity
        {
            get { return m_items.Count; }
        }

        public string FirstItem
        {
            get { return (m_items.Count > 0)? m_items[0] : null; }
        }

        #endregion
        private List<string> m_items = new List<string>();

        public InventoryItemStack(string staticID, string stateID)
        {
            StaticID = staticID;
            StateID = stateID;
        }

        /// <summary>
        /// Nothing checks for duplicates, so adding the same ID twice counts it twice.
        /// </summary>
        public void AddItem(string uniqueID)
        {
            m_items.Add(uniqueID);
        }

        public void RemoveItem(string uniqueID)
        {
            // List.Remove drops only the first matching ID and does nothing when the ID is absent.
            m_items.Remove(uniqueID);
        }

    }
}
