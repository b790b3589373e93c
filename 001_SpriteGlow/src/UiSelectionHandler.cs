using UnityEngine;
using WELRENIX.Input.QuickSelect;
using WELRENIX.Main;

/// <summary>
/// Copies the quick-select state onto the interface item on this GameObject.
/// </summary>
public class UiSelectionHandler : SelectionPresentationHandlerBase
{

    private WelrenixInterfaceItem item = null;

    protected override void DoAwake()
    {
        base.DoAwake();
        // Needs a WelrenixInterfaceItem on the same GameObject, or UpdatePresentation will throw.
        item = GetComponent<WelrenixInterfaceItem>();
    }

    protected override void UpdatePresentation()
    {
        item.isSelected = Selected;
    }

}
