using UnityEngine;
using WELRENIX.Main;
using WELRENIX.Input.QuickSelect;

/// <summary>
/// Copies the quick-select state onto the inventory item on this GameObject.
/// </summary>
public class InventorySelectionHandler : SelectionPresentationHandlerBase
{
    private WelrenixInventoryItem inventoryItem = null;

    protected override void DoAwake()
    {
        base.DoAwake();
        // Needs a WelrenixInventoryItem on the same GameObject, or UpdatePresentation will throw.
        inventoryItem = GetComponent<WelrenixInventoryItem>();
    }

    protected override void UpdatePresentation()
    {
        inventoryItem.isSelected = Selected;
    }
}
