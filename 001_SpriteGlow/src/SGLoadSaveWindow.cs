/*
 * Shows save slots in a sorted NGUI grid with a scroll bar. AddSaveSlot creates a slot, registers
 * it in m_saveSlots and gives it a name that fixes its sort position. RemoveSaveSlot unregisters
 * and destroys a slot. RepositionSlots defers the grid layout and scroll bar correction to the end
 * of the frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WELRENIX;
using WELRENIX.Input;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Save;
using WELRENIX.Sound;
using WELRENIX.Script;
using WELRENIX.Utility;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.EventSystem;
using WELRENIX.Dialog;
using WELRENIX.GUI.Windows;
using System.Collections;

public class SGLoadSaveWindow : LoadSaveWindow {
    
    public UIGrid SlotGrid;
    public UIScrollBar ScrollBar;
    
    private int m_oldSlotCount;

    protected override void DoAwake()
    {
        base.DoAwake();
        SlotGrid.sorted = true;
    }
    
    protected override SaveSlot AddSaveSlot(GameSave info, string prefix, bool allowDeletion, int slotNum = -1)
    {        
        GameObject go = NGUITools.AddChild(SlotGrid.gameObject, SaveSlotPrefab);
        SaveSlot slot = go.GetComponent<SaveSlot>();
        slot.Setup(info, OnSaveSlotSelected, this.transform, allowDeletion, prefix);
        slot.DoubleClickHandler = DoubleClickHandler;

        // With no explicit number, slots are numbered from 100 upward by list size, e.g. 3
        // registered slots gives 103.
        if (slotNum == -1)
        {
            slotNum = m_saveSlots.Count + 100;
        }

        // Zero padding makes name order match numeric order for the sorted grid: 7 becomes
        // "00000007" and sorts before "00000103".
        slot.transform.name = slotNum.ToString("D8");

        m_saveSlots.Add(slot);
        
        return slot;
    }
    
    /// <summary>
    /// A double click selects the slot and then accepts, as if the player had pressed accept.
    /// </summary>
    private void DoubleClickHandler(SaveSlot slot)
    {
        OnSaveSlotSelected(slot);
        OnAcceptClick();
    }
    
    protected override void RemoveSaveSlot(SaveSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        m_saveSlots.Remove(slot);
        Destroy(slot.gameObject);
    }

    protected override void RepositionSlots()
    {
        StartCoroutine(RepositionNextFrame());
    }

    /// <summary>
    /// Waiting until the end of the frame lets slots destroyed this frame leave the grid before it
    /// is laid out. m_oldSlotCount holds the slot count from the previous pass.
    /// </summary>
    private IEnumerator RepositionNextFrame()
    {
        yield return new WaitForEndOfFrame();

        SlotGrid.Reposition();

        // With fewer than 3 slots the bar is put back at 0. Setting it to the other value first
        // means the final assignment is always a change.
        if (m_saveSlots.Count < 3)
        {
            ScrollBar.scrollValue = 1;
            ScrollBar.scrollValue = 0;
        }
        else if (m_saveSlots.Count > 0 && (ScrollBar.scrollValue * ((float)m_oldSlotCount / (float)m_saveSlots.Count)) > 1)
        {
            ScrollBar.scrollValue = 0;
            ScrollBar.scrollValue = 1;
        }

        m_oldSlotCount = m_saveSlots.Count;
    }
}
