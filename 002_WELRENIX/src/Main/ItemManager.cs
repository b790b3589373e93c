/*
 * Lazily created singleton that holds static item definitions keyed by item ID and resolves saved
 * instances to them. Initialize loads definitions from an ItemContainer, and the lookups chain
 * from a unique instance ID to the saved ItemInstance in SaveSystem, then to the static Item, then
 * to its current state. Lookups log and return null on failure instead of throwing.
 */
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;

namespace WELRENIX.Main
{
    public sealed class ItemManager
    {
        private static ItemManager m_instance;
        public static ItemManager Instance
        {
            get
            {
                if (m_instance == null) { m_instance = new ItemManager(); }
                return m_instance;
            }
        }

        public bool Initialized
		{
			get { return m_itemData != null; }
		}

		private Dictionary<string, Item> m_itemData = new Dictionary<string, Item>();

        private ItemManager()
        {
        }

        public void Initialize(ItemContainer data)
        {
			// Clearing first means calling Initialize again replaces the definitions rather than
			// merging them.
			m_itemData.Clear();
			if ( data == null )
			{
				Debugger.Log(Debugger.Severity.Error, "Item data was invalid.");
			}
			else
			{
				foreach( var item in data.Items)
				{
					// When IDs repeat, the first definition is kept and each later one is only
					// logged.
					if ( !m_itemData.ContainsKey(item.ID) )
					{
                        m_itemData.Add(item.ID, item);
                        foreach(var state in item.States)
                        {
                            // Stamps each state with its owning item's ID so a state can be traced
                            // back to its item.
                            state.ObjectID = item.ID;
                        }
					}
					else
					{
						Debugger.LogFormat(Debugger.Severity.Error, "An Item with id {0} already exists, Check ItemCollection.xml for duplicates.", item.ID);
					}
				}
			}

        }

		public Item GetItem(string id)
		{
            if (!Initialized)
            {
                Debugger.LogFormat(Debugger.Severity.Error, "Item data failed to initialize {0}, returning null", id);
                return null;
            }

			if (m_itemData.ContainsKey(id))
				return m_itemData[id];

			Debugger.LogFormat(Debugger.Severity.Warning, "Failed to find item with id {0}, returning null", id);
			return null;
		}

		public Item GetItemFromInstanceID(string uniqueID)
		{
			Item returnValue = null;
			ItemInstance instance = GetInstanceData( uniqueID );
			if ( instance != null )
				returnValue = GetItem( instance.StaticID );
			return returnValue;
		}

		/// <summary>
		/// Returns null for a null or empty ID, or while the save system is not initialized.
		/// </summary>
		public ItemInstance GetInstanceData(string uniqueID)
		{
			if ( !string.IsNullOrEmpty(uniqueID) )
			{
				if ( SaveSystem.Instance.Initialized )
				{
					return SaveSystem.Instance.GetSavedItemData( uniqueID );
				}
			}
			return null;
		}

		/// <summary>
		/// Null when any step fails: no saved instance, no static item, or no state with the saved
		/// state ID.
		/// </summary>
		public ItemState GetItemCurrentState(string uniqueID)
		{
			ItemState returnValue = null;
			ItemInstance savedItem = GetInstanceData( uniqueID );
			if ( savedItem != null )
			{
				var item = GetItem( savedItem.StaticID );
				if ( item != null )
					returnValue = item.GetState( savedItem.StateID );
			}

			return returnValue;
		}
	}
}
