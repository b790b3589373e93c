using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using UnityEngine;

/// <summary>
/// Darkness Item Graphic
/// </summary>
public class LightMaskGraphic : ItemGraphic
{
	#region Public Properties

	/// <summary>
	/// Gets a value indicating whether this item graphic is clickable; it never is.
	/// </summary>
	public override bool isClickable
	{
		// Always false; the setter ignores any value so the mask can never be made clickable.
		get { return false; }
		set { }
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Called when item was clicked.
	/// </summary>
	public override void OnClick()
	{
	}

    /// <summary>
    /// Sets it to visible or hidden.
    /// </summary>
    /// <param name="enable">Determines if the item is to be enabled.</param>
    /// <param name="duration">The duration.</param>
    public override void Enable(bool enable, float duration)
	{
        // The duration is ignored; visibility changes at once.
        isVisible = enable;
	}

	/// <summary>
	/// Called when player double click this item
	/// </summary>
	public override void OnDoubleClick()
	{
	}

	/// <summary>
	/// Shows the item when the alpha is above zero and hides it otherwise.
	/// </summary>
	/// <param name="alpha">The target alpha value.</param>
	/// <param name="fadeDuration">Time in seconds the fading should be animated.</param>
	/// <param name="makeClickable">Optionally make this item permanently clickable or unclickable.</param>
	public override void SetAlpha(float alpha, float fadeDuration, bool? makeClickable = null)
	{
		// No fade happens; any alpha above zero shows the mask fully and the fade duration and
		// clickable option are ignored.
		if (alpha <= 0)
		{
			isVisible = false;
		}
		else
		{
			isVisible = true;
		}
	}
    #endregion
}
