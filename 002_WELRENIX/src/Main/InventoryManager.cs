/*
 * Keeps the player's inventory as a list shared with the save data and mirrors each change to the
 * GUI through posted messages. Init must run before the list is used, because it binds the list to
 * SaveSystem data. Equip requests arrive as events: items held in the inventory go through the
 * toggle logic here, and other targets are passed straight to the GUI by body part. On game load
 * it tells the GUI whether to add default items or rebuild, then re-announces equipped items.
 */
using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Save;

namespace WELRENIX.Main
{
    public class InventoryManager
    {
        private static InventoryManager m_instance;
        /// <summary>
        /// Null until Init runs; afterwards it is the same list object as
        /// SaveSystem.Instance.Data.InventoryItems, so every add or remove here also changes the
        /// save data.
        /// </summary>
        private List<InventoryItem> m_invItems;
        public List<InventoryItem> Items { get { return m_invItems; } }
        public static InventoryManager Instance
        {
            get
            {
                if (m_instance == null) { m_instance = new InventoryManager(); }
                return m_instance;
            }
        }

        private InventoryManager()
        {
            EventManager.Instance.Subscribe<GameLoaded>(OnGameLoaded);
            EventManager.Instance.Subscribe<EventItemEquip>(OnEquipItem);
        }

        private void OnEquipItem(EventItemEquip e)
        {
            // A target that is not in the inventory is still handled, but only as a GUI message
            // keyed by body part and item name.
            InventoryItem item = Items.Find(x => x.UniqueID == e.TargetID);
            if (item == null)
            {
                // An empty item name means unequip; the same rule applies to inventory items
                // below.
                if (string.IsNullOrEmpty(e.ItemName))
                    GuiManager.Instance.Post(GuiMessages.UnEquipItemId, e.BodyPart);
                else
                    GuiManager.Instance.Post(GuiMessages.EquipItemId, e.BodyPart, e.ItemName);
            }
            else
            {
                if (string.IsNullOrEmpty(e.ItemName))
                    UnEquipItem(e.TargetID);
                else
                    EquipItem(e.TargetID);
            }
        }

        public void EquipItem(string id)
        {
            InventoryItem item = Items.Find(x => x.UniqueID == id);
            if (item == null)
            {
                return;
            }

            // Equipping an already equipped item toggles it off instead.
            if (item.Equipped)
            {
                //toggle off.
                UnEquipItem(id);
                return;
            }

            //unequip item in the same slot
            foreach (var i in Items)
            {
                if (i.Equipped)
                {
                    var staticItem = ItemManager.Instance.GetItem(i.GetStaticID());
                    if (staticItem.Equip.BodyPart == ItemManager.Instance.GetItemFromInstanceID(id).Equip.BodyPart)
                    {
                        i.Equipped = false;
                        GuiManager.Instance.Post(GuiMessages.UnEquipItem, i);
                        break;
                    }
                }
            }

            item.Equipped = true;
            GuiManager.Instance.Post(GuiMessages.EquipItem, item);
        }

        public void UnEquipItem(string id)
        {
            InventoryItem item = Items.Find(x => x.UniqueID == id);
            if (item == null)
            {
                return;
            }

            item.Equipped = false;
            GuiManager.Instance.Post(GuiMessages.UnEquipItem, item);
        }

        public void Init()
        {
            m_invItems = SaveSystem.Instance.Data.InventoryItems;
            LoadInventory();
        }

        /// <summary>
        /// The load is signalled by event, so the GUI is rebuilt first and then told again about
        /// each equipped item so it can show them as worn.
        /// </summary>
        private void OnGameLoaded(GameLoaded theEvent)
        {
            LoadInventory();
            foreach (InventoryItem item in Items)
            {
                if (item.Equipped)
                    GuiManager.Instance.Post(GuiMessages.EquipItem, item);
            }
        }

        void LoadInventory()
        {
            // An empty inventory is read as a fresh game, so the GUI fills in defaults instead of
            // rebuilding.
            if (m_invItems.Count == 0)
            {
                GuiManager.Instance.Post(GuiMessages.AddDefaultInventoryItems);
            }
            else
            {
                GuiManager.Instance.Post(GuiMessages.RebuildInventory);
            }
        }

        public InventoryItem GetInventoryItem(string uniqueId)
        {
            InventoryItem item = m_invItems.Find(x => x.UniqueID == uniqueId);
            if (item != null)
            {
                return item;
            }
            return null;
        }

        /// <summary>
        /// Returns the first item in list order whose static ID and current state ID both match, or
        /// null.
        /// </summary>
        public InventoryItem GetNextStackableItem(string staticID, string stateID)
        {
            foreach( var item in m_invItems)
                if (item.GetStaticID() == staticID && item.CurrentStateId == stateID)
                    return item;
            
            return null;
        }

        public void AddInitialItem(string uniqueId, string category)
        {
            Item item = ItemManager.Instance.GetItemFromInstanceID(uniqueId);
            InventoryItem invItem;
            // The category parameter is not read; the category comes from the static item found
            // through the instance ID.
            invItem = new InventoryItem(uniqueId, item.InventoryCategory);
            m_invItems.Add(invItem);
            GuiManager.Instance.Post(GuiMessages.InventoryInitialItemAdded, invItem);
        }

        public void AddItem(string uniqueId, string category)
        {
            Item item = ItemManager.Instance.GetItemFromInstanceID(uniqueId);
            InventoryItem invItem;
            invItem = new InventoryItem(uniqueId, item.InventoryCategory);
            m_invItems.Add(invItem);
            GuiManager.Instance.Post(GuiMessages.InventoryItemAdded, invItem);
        }

        public void AddItem( WelrenixItem item )
        {
            AddItem( item.UniqueID, item.StaticData.InventoryCategory );
        }

        /// <summary>
        /// An unknown ID gives null, which the overload below ignores without posting anything.
        /// </summary>
        public void RemoveItem(string uniqueId)
        {
            InventoryItem itemToRemove = m_invItems.Find( item => item.UniqueID == uniqueId );
            RemoveItem( itemToRemove );
        }

        public void RemoveItem( InventoryItem itemToRemove )
        {
            if (itemToRemove != null)
            {
                m_invItems.Remove(itemToRemove);
                GuiManager.Instance.Post(GuiMessages.InventoryItemRemove, itemToRemove);
            }
        }
    }
}
