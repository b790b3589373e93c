using WELRENIX.Utility;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;
using WELRENIX.EventSystem;
using UnityEngine;

/// <summary>
/// Custom handling for the UI's torch.  Handles changing the lighting amount depending on the number of turns left, and updating the UI torch use count item
/// </summary>
public class UITorchUpdateLighting : ItemStateChangedListener
{
    /// <summary>
    /// Last state ID, used to ignore turn count updates while the torch is not lit.
    /// </summary>
    private string m_currentState;

    protected override void DoStart()
    {
        base.DoStart();
        EventManager.Instance.Subscribe<TurnCountChanged>(onTurnCountUpdated);
    }

    protected override void DoDestroy()
    {
        base.DoDestroy();
        EventManager.Instance.Unsubscribe<TurnCountChanged>(onTurnCountUpdated);
    }

    private void onTurnCountUpdated(TurnCountChanged theEvent)
    {
        //only update lighting if we're lit or lit_magic
        if (m_currentState == "lit" || m_currentState == "lit_magic")
        {
            UpdateLighting();
        }
    }

    public override void OnStateChanged(ItemState oldState, ItemState newState)
    {
        // Unlit and burnt torches show a use count of zero; any other state shows the saved use
        // count.
        m_currentState = newState.ID;
        if (newState.ID == "unlit"  || newState.ID == "burnt")
        {
            LightingManager.Instance.SetUITorchUseCount(0);
        }
        else
        {
            UpdateLighting();
        }
    }

    private void UpdateLighting()
    {
        // Reads the saved data of "torch_1" and assumes it exists.
        ItemInstance torch1 = SaveSystem.Instance.GetSavedItemData("torch_1");
        LightingManager.Instance.SetUITorchUseCount(torch1.UseCount);
    }
}
