/*
 * Lays out achievement slots in an NGUI grid. Adding one instantiates AchievementPrefab under the
 * grid, sets the slot up from the achievement data and repositions the grid. Removing one detaches
 * and destroys the slot, then repositions again.
 */
using UnityEngine;
using WELRENIX.GUI.Windows.Menus;
using WELRENIX.Script;
using WELRENIX.EventSystem;
using WELRENIX.Utility;
using WELRENIX.GUI.Windows.States;
using WELRENIX.GUI;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Input;
using WELRENIX;
using WELRENIX.AG;
using WELRENIX.GameData;
using WELRENIX.GameData.XmlManagement;
using WELRENIX.GameData.Serializables;
using System.Xml.Serialization;
using WELRENIX.Audio;
using WELRENIX.Sound;
using uSequencerRuntime.NGUI;
using NGUIDebug = uSequencerRuntime.NGUI.NGUIDebug;
using Standard;

public class SGAchievementsWindow : AchievementsWindow {

    public UIGrid grid;
    
    protected override void AddAchievement(AchievementData data, bool active)
    {
        // AddChild parents the new object to the grid, so the Reposition below already lays it out
        // with the others.
        GameObject go = NGUITools.AddChild(grid.gameObject, AchievementPrefab);
        AchievementSlot slot = go.GetComponent<AchievementSlot>();
        slot.Setup(data.ID, data.Title, data.Description, data.ImageID, active);
        grid.Reposition();
    }

    protected override void RemoveSlot(AchievementSlot slot)
    {
        if (slot == null)
        {
            return;
        }

        // Destroy is deferred until the end of the frame, so the slot leaves the grid first and
        // this Reposition no longer counts it.
        slot.transform.parent = null;
        Destroy(slot.gameObject);
        grid.Reposition();
    }
}
