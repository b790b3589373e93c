using UnityEngine;
using WELRENIX.GUI.Objects;
using WELRENIX.Sound;

/// <summary>
/// The NGUI button behind WelrenixButton: NGUI's UICamera sends OnHover, OnPress, OnClick and
/// OnDoubleClick to its collider's object, and a disabled button ignores them.
/// </summary>
public class NguiButton : WelrenixButton
{
	public UILabel Label;

	private ButtonMode m_mode = ButtonMode.Enabled;

	/// <summary>
	/// The time of the last click that was handled; clicks within BufferTime after it are ignored.
	/// </summary>
	private float m_lastClickTime = float.MinValue;

	public override string Text
	{
		get { return Label.text; }
		set { Label.text = value; }
	}

	public override Callback<bool> OnOverHandler { get; set; }
	public override Callback<bool> OnPressHandler { get; set; }
	public override Callback OnClickHandler { get; set; }
	public override Callback OnDoubleClickHandler { get; set; }

	public override ButtonMode Mode
	{
		get { return m_mode; }
		set { m_mode = value; }
	}

	protected override void DoAwake()
	{
		base.DoAwake();

		if( Label == null )
			Label = GetComponentInChildren<UILabel>();
	}

	protected override void DoDestroy()
	{
		base.DoDestroy();

		// Drops the callbacks so nothing is invoked after destruction.
		OnOverHandler = null;
		OnPressHandler = null;
		OnClickHandler = null;
		OnDoubleClickHandler = null;
	}

	private void OnHover( bool isOver )
	{
		if( m_mode == ButtonMode.Enabled && OnOverHandler != null )
			OnOverHandler( isOver );
	}

	private void OnPress( bool isDown )
	{
		if( m_mode != ButtonMode.Enabled )
			return;

		if( isDown && !string.IsNullOrEmpty( OnPressDownSound ) )
			SoundManager.Instance.Play( OnPressDownSound );

		if( OnPressHandler != null )
			OnPressHandler( isDown );
	}

	private void OnClick()
	{
		if( m_mode != ButtonMode.Enabled || Time.time < m_lastClickTime + BufferTime )
			return;

		m_lastClickTime = Time.time;

		if( !string.IsNullOrEmpty( OnClickSound ) )
			SoundManager.Instance.Play( OnClickSound );

		if( OnClickHandler != null )
			OnClickHandler();
	}

	private void OnDoubleClick()
	{
		if( m_mode == ButtonMode.Enabled && OnDoubleClickHandler != null )
			OnDoubleClickHandler();
	}
}
