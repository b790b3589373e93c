using UnityEngine;
using WELRENIX.GUI.Objects;

/// <summary>
/// The NGUI label behind WelrenixLabel.
/// </summary>
public class NguiLabel : WelrenixLabel
{
	public UILabel Label;

	public override string Text
	{
		get { return GetLabel().text; }
		set { GetLabel().text = value; }
	}

	/// <summary>
	/// The label may be set by its window before this object's own awake has run.
	/// </summary>
	private UILabel GetLabel()
	{
		if( Label == null )
			Label = GetComponent<UILabel>();
		return Label;
	}
}
