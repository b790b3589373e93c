using UnityEngine;
using WELRENIX.Main;

/// <summary>
/// Keeps the inventory checkbox in step with GUI hide/show messages, and can lock it so neither
/// messages nor clicks change it.
/// </summary>
public class InventoryButton : WelrenixBase
{
	public UICheckbox Box;		//UICheckbox that keeps track of whether the inventory is open
	
	private bool prevent;	//bool to prevent users from being able to hide the inventory

	protected override void DoStart()
	{
		base.DoStart();
		
		if( Box == null )
			Box = GetComponent<UICheckbox>();
		
		// Handlers are registered here and removed in DoDestroy; both lists must stay matched.
		WELRENIX.GUI.GuiManager.Instance.AddHandler(WELRENIX.GUI.GuiMessages.HideInventory, OnHideInventory);
		WELRENIX.GUI.GuiManager.Instance.AddHandler(WELRENIX.GUI.GuiMessages.ShowInventory, OnShowInventory);
	}
	
	protected override void DoDestroy()
	{
		base.DoDestroy();
		
		WELRENIX.GUI.GuiManager.Instance.RemoveHandler(WELRENIX.GUI.GuiMessages.HideInventory, OnHideInventory);
		WELRENIX.GUI.GuiManager.Instance.RemoveHandler(WELRENIX.GUI.GuiMessages.ShowInventory, OnShowInventory);
	}

	public void OnHideInventory()
	{
		// While locked, hide requests are ignored, so the inventory stays in whatever state it was
		// locked in.
		if( !prevent ) Box.isChecked = false;
	}
	
	public void OnShowInventory()
	{
		if( !prevent ) Box.isChecked = true;
	}
	
	public void PreventChange( bool doPrevent )
	{
		prevent = doPrevent;	//set prevent to the current value
		
		Box.enabled = !prevent;	//if we are prevented, diable the checkbox, or enable it
		
		// Requires a ClickHandler on the same object; without one this line throws.
		GetComponent<WELRENIX.GUI.ClickHandler>().Disabled = doPrevent;	//if prevented, disable clicking this button
	}
}
