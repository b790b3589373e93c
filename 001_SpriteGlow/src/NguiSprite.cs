/*
 * Wraps an NGUI UISprite for the sprite type, passing sprite name, alpha and pixel-perfect sizing
 * through.
 */
using WELRENIX.GUI.Objects;
using UnityEngine;
using WELRENIX.Main;
using WELRENIX;

[RequireComponent(typeof(UISprite))]
public class NguiSprite : WelrenixGuiSprite
{
	public UISprite Sprite;
	
	public override string SpriteName
	{
		get { return Sprite.spriteName; }
		set { Sprite.spriteName = value; }
	}
	
	public override float Alpha
	{
		get { return Sprite.alpha; }
		set { Sprite.alpha = value; }
	}
	
	public override void MakePixelPerfect()
	{
		Sprite.MakePixelPerfect();
	}

	protected override void DoAwake()
	{
		base.DoAwake();
		// The inspector reference comes first, then the UISprite on this object; if neither exists
		// an error is logged and Sprite stays null.
		if ( Sprite == null)
			Sprite = GetComponent<UISprite>();
		
		if ( Sprite == null )
			Debugger.LogFormat( Debugger.Severity.Error, "NguiSprite attacheched to an object without a NGUI.UISprite" );
	}
}
