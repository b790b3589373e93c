using UnityEngine;
using WELRENIX.GUI.Objects;

/// <summary>
/// The NGUI popup list behind WelrenixPopList.
/// </summary>
public class NguiPopList : WelrenixPopList
{
	public UIPopupList PopList;

	public override Callback<string> OnSelectionChanged { get; set; }

	public override string Selection
	{
		get { return PopList.selection; }
		set { PopList.selection = value; }
	}

	protected override void DoAwake()
	{
		base.DoAwake();

		if( PopList == null )
			PopList = GetComponent<UIPopupList>();

		// Points the list's selection message at this object.
		PopList.eventReceiver = this.gameObject;
		PopList.functionName = "OnSelectionChange";
	}

	public override bool AddItem( string itemName )
	{
		if( DoesItemExist( itemName ) )
			return false;

		PopList.items.Add( itemName );
		return true;
	}

	public override void Reset()
	{
		PopList.items.Clear();
	}

	public override bool DoesItemExist( string item )
	{
		return PopList.items.Contains( item );
	}

	/// <summary>
	/// Called by NGUI through its event receiver; passes the selection on when a handler is set.
	/// </summary>
	private void OnSelectionChange( string selection )
	{
		if( OnSelectionChanged != null )
			OnSelectionChanged( selection );
	}
}
