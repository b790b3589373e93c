/*
 * Shows the items of one inventory category, grouped into stacks of items that share a static ID
 * and a state ID. m_itemStacks is the model, and its indices are passed to the virtual visual
 * hooks; those hooks are empty here and are where subclasses create, remove or restyle visuals.
 * Items arrive through AddItem and RemoveItem from the controller, or through RebuildInventory,
 * which repopulates from InventoryManager. ChangeItemState moves an item between stacks when its
 * state changes. The m_rebuilding flag suppresses the added sound during a rebuild.
 */
using System;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Sound;
using UnityEngine;
using System.Collections.Generic;
using WELRENIX;
using WELRENIX.Utility;

namespace WELRENIX.GUI
{
    public class InventoryWindow : GuiWindow
    {
        //category for inventory assets
        public string InventoryCategory = "default";

        public GameObject Grid;
        public GameObject InventoryItemPrefab;

        //Sound Effect
        public string OnAddedSound = string.Empty;

        //Initial inventory items
        public List<string> InitialItemIds = new List<string>();

        //Hotkey to open this Inventory directly
        public string HotkeyID = string.Empty;

        //Selection sound effect
        public string SelectionSFX = string.Empty;

        /// <summary>
        /// Order matters here: GetItemStack and the visual hooks refer to stacks by position, and
        /// removing an empty stack shifts every later index down by one.
        /// </summary>
        protected List<InventoryItemStack> m_itemStacks = new List<InventoryItemStack>();
        protected bool m_rebuilding = false;

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();

            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.EquipItem, OnItemEquipped);
            GuiManager.Instance.AddHandler<InventoryItem>(GuiMessages.UnEquipItem, OnItemUnEquipped);
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();

            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.EquipItem, OnItemEquipped);
            GuiManager.Instance.RemoveHandler<InventoryItem>(GuiMessages.UnEquipItem, OnItemUnEquipped);
        }

        protected override void DoAwake()
        {
            base.DoAwake();

            // Loads the added sound up front so AddItem can play it; DoDestroy unloads it.
            if (!SoundManager.Instance.isClipAlreadyLoaded(OnAddedSound))
                SoundManager.Instance.LoadClip(OnAddedSound);
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();

            SoundManager.Instance.UnloadClip(OnAddedSound);
        }

        public virtual void RebuildInventory()
        {
            m_rebuilding = true;
            // Starts from no stacks, so a second rebuild does not add every item again.
            m_itemStacks.Clear();

            foreach (InventoryItem invItem in InventoryManager.Instance.Items)
            {
                // The category is refreshed from the item definition before filtering, so an item
                // lands in the window its definition names. With no definition found, the stored
                // category is kept.
                var item = ItemManager.Instance.GetItem(invItem.GetStaticID());

                if(item != null)
                    invItem.Category = item.InventoryCategory;
                
                if(invItem.Category == InventoryCategory)
                {
                    // Runs with m_rebuilding set, so no added sound plays for restored items.
                    AddItem(invItem);
                }
            }

            m_rebuilding = false;
        }

        public void AddInitialItems()
        {
            foreach (string itemID in InitialItemIds)
            {
                // Adds through InventoryManager under this window's own category.
                InventoryManager.Instance.AddInitialItem(itemID, InventoryCategory);
            }
        }

        public virtual void DestroyInventory()
        {
            // Children are collected first and destroyed afterwards, so the Grid's child
            // enumeration is not changed while it runs. Only visuals are destroyed; m_itemStacks
            // is untouched.
            List<GameObject> childrenToDestroy = new List<GameObject>();

            foreach (Transform child in Grid.transform)
            {
                childrenToDestroy.Add(child.gameObject);
            }

            childrenToDestroy.ForEach(child => Destroy(child));
        }

        /// <summary>
        /// Hook for subclasses, called after the stack at stackNum gained an item, whether that
        /// stack is new or existing.
        /// </summary>
        protected virtual void AddVisualItem(int stackNum)
        {

        }

        /// <summary>
        /// Hook called with the index the stack had before removal. If that stack emptied, it is no
        /// longer at that index in m_itemStacks.
        /// </summary>
        protected virtual void RemoveVisualItem(int stackNum)
        {

        }

        /// <summary>
        /// Hook for a stack that kept its index but was relabelled from oldState to newState.
        /// </summary>
        protected virtual void ChangeVisualItemState(int stackNum, string oldState, string newState)
        {

        }

        protected virtual void OnItemEquipped(InventoryItem item)
        {

        }

        protected virtual void OnItemUnEquipped(InventoryItem item)
        {
        }

        public virtual void AddItem(InventoryItem item)
        {
            // The sound is skipped during a rebuild and for items whose UniqueID is listed in
            // InitialItemIds.
            if (!m_rebuilding && !InitialItemIds.Contains(item.UniqueID))
                SoundManager.Instance.Play(OnAddedSound);

            // Joins an existing stack with the same static ID and state, or starts a new one when
            // none matches (-1).
            int stackNum = GetItemStack(item.GetStaticID(), item.CurrentStateId);
            AddItemToStack(item, stackNum);
        }

        public virtual void AddItem(string uniqueId)
        {
            // Resolves the id through InventoryManager and then takes the normal AddItem path.
            AddItem(InventoryManager.Instance.GetInventoryItem(uniqueId));
        }

        public virtual void RemoveItem(InventoryItem invItem)
        {
            int stackNum = GetItemStack(invItem.GetStaticID(), invItem.CurrentStateId);
            RemoveItemFromStack(invItem, stackNum);
        }

        public virtual void ChangeItemState(InventoryItem item, string oldState, string newState)
        {
            string id = item.GetStaticID();

            int oldStack = GetItemStack(id, oldState);
            int newStack = GetItemStack(id, newState);

            // An item with no stack for its old state is left alone.
            if (oldStack != -1)
            {
                //  If we only have one item, we can just change the state.
                if (m_itemStacks[oldStack].Quantity == 1
                    && newStack == -1)
                {
                    // A lone item whose new state has no stack keeps its index. The stack is
                    // relabelled in place and only its visual is restyled.
                    m_itemStacks[oldStack].StateID = newState;
                    ChangeVisualItemState(oldStack, oldState, newState);
                }
                //  Oh well, lets just create a new visual.
                else
                {
                    // Otherwise the item leaves its stack and joins or creates one for the new
                    // state. The new index is looked up again after removal because deleting an
                    // emptied stack shifts indices. For example, with [A closed x1, A open x2],
                    // changing to open removes stack 0, so the open stack moves from 1 to 0 and
                    // the item is added there, giving x3.
                    RemoveItemFromStack(item, oldStack);
                    newStack = GetItemStack(id, newState);
                    AddItemToStack(item, newStack);
                    RepositionItems();
                }
            }
        }

        protected virtual void RepositionItems()
        {
        }

        private int GetItemStack(string staticID, string stateID)
        {
            // Linear scan: the first match wins, and -1 means no stack.
            for (int i = 0; i < m_itemStacks.Count; ++i)
            {
                if (m_itemStacks[i].StaticID == staticID
                    && m_itemStacks[i].StateID == stateID)
                    return i;
            }

			return -1;
        }

        private void AddItemToStack(InventoryItem invItem, int stackNum)
        {
            if (stackNum == -1)
            {
                InventoryItemStack newItemStack = new InventoryItemStack(
                    invItem.GetStaticID(), invItem.CurrentStateId);

                m_itemStacks.Add(newItemStack);
                // A new stack is appended, so its index is the last one.
                stackNum = m_itemStacks.Count - 1;
            }

            m_itemStacks[stackNum].AddItem(invItem.UniqueID);
            AddVisualItem(stackNum);
        }

        private void RemoveItemFromStack(InventoryItem invItem, int stackNum)
        {
            // -1 means the item has no stack, so nothing is removed.
            if (stackNum != -1)
            {
                InventoryItemStack stack = m_itemStacks[stackNum];
                stack.RemoveItem(invItem.UniqueID);

                // An emptied stack is dropped from the list.
                if (stack.Quantity == 0)
                    m_itemStacks.Remove(stack);

                RemoveVisualItem(stackNum);
            }
        }
    }
}
