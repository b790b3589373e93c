/*
 * Backs the checkbox type with an NGUI UICheckbox and UILabel, passing checked state, text and
 * radio group root straight to them. OnActivate plays the configured on or off sound and then
 * calls the stored handler.
 */
using UnityEngine;
using WELRENIX.GUI.Objects;
using WELRENIX.Sound;
using WELRENIX.GUI;

public class NguiCheckbox : WelrenixCheckbox
{
	public UILabel Label;
	public UICheckbox CheckBox;
	
	private bool Initialized;	  	//will be used to determine whether to play the on or off sounds
	
	private Callback<bool> m_checkHandler;
	
	public override bool IsChecked
	{
		get
		{
			return CheckBox.isChecked;
		}
		set
		{
			CheckBox.isChecked = value;
		}
	}
	
	public override string Text
	{
		get
		{
			return Label.text;
		}
		set
		{
			Label.text = value;
		}
	}

	public override Transform RadioButtonRoot
	{
		get
		{
			return CheckBox.radioButtonRoot;
		}
		set
		{
			CheckBox.radioButtonRoot = value;
		}
	}

	public override Callback<bool> OnCheckedHandler
	{
		get
		{
			return m_checkHandler;
		}
		set
		{
			m_checkHandler = value;
		}
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		
		// Either reference may be left unset in the inspector; it then falls back to the component
		// on this same object.
		if( Label == null )
			Label = GetComponent<UILabel>();
		if( CheckBox == null )
			CheckBox = GetComponent<UICheckbox>();
	}
	
	protected override void DoDestroy()
	{
		base.DoDestroy();
		
		// Drops the handler reference so OnActivate no longer calls it.
		OnCheckedHandler = null;
	}
	
	/// <summary>
	/// The first call only sets Initialized, so no sound plays for it; each later call plays the
	/// sound for the new state if that sound name is non-empty. The handler runs on every call, the
	/// first one included.
	/// </summary>
	private void OnActivate( bool state )
	{
		if( Initialized )
		{
			if( state && !string.IsNullOrEmpty( OnCheckedSound ) )
				SoundManager.Instance.Play( OnCheckedSound );
			else if( !state && !string.IsNullOrEmpty( OnUnCheckedSound ) )
				SoundManager.Instance.Play( OnUnCheckedSound );
		}
		else
			Initialized = true;
		
		if( m_checkHandler != null )
			m_checkHandler( state );
	}
}
