/*
 * Shows the background sprite when the back button is enabled and hides it on disable unless
 * render is true.
 */
using UnityEngine;
using WELRENIX.GUI;
using System;
using Object = UnityEngine.Object;


public class NguiBackButton : BackButton {

	public UISprite BackgroundImage;
	public BoxCollider Collider;
	
	protected override void DoStart() {
		base.DoStart();
	}
	
	protected override void Enable() {
		base.Enable();
		BackgroundImage.alpha = 1f;
	}
		
	protected override void Disable(bool render=false) {
		// The base always gets false; render only decides whether the background stays visible.
		base.Disable(false);
		
		if (!render) {
			BackgroundImage.alpha = 0f;
		}
	}
}
