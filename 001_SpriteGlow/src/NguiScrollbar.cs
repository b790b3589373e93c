/*
 * Exposes an NGUI UIScrollBar through the scrollbar type, passing scroll value, bar size and alpha
 * straight through.
 */
using UnityEngine;
using WELRENIX.GUI.Objects;

public class NguiScrollbar : WelrenixScrollbar
{
	public UIScrollBar ScrollBar;
	
	public override float ScrollValue
	{
		get { return ScrollBar.scrollValue; }
		set { ScrollBar.scrollValue = value; }
	}
	
	public override float BarSize
	{
		get { return ScrollBar.barSize; }
		set { ScrollBar.barSize = value; }
	}
	
	public override float Alpha
	{
		get { return ScrollBar.alpha; }
		set { ScrollBar.alpha = value; }
	}
	
	protected override void DoAwake()
	{
		base.DoAwake();
		
		// With no inspector reference, the UIScrollBar on this object is used.
		if( ScrollBar == null )
			ScrollBar = GetComponent<UIScrollBar>();
	}
}
