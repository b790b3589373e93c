/*
 * Wraps an NGUI UITexture, reading and writing its main texture; it defaults to the one on this
 * object.
 */
using WELRENIX.GUI.Objects;
using UnityEngine;
using WELRENIX.Main;

public class NguiTexture : WelrenixTexture
{
	public UITexture UITexture;

	protected override void DoAwake()
	{
		base.DoAwake();
		if(UITexture == null)
			UITexture = GetComponent<UITexture>();
	}

	public override Texture Texture
	{
		get{return UITexture.mainTexture;}
		set{UITexture.mainTexture = value;}
	}
}
