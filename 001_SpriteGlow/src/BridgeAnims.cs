using UnityEngine;
using System.Collections;
using WELRENIX.Animation;
using System.Collections.Generic;

public class BridgeAnims : WelrenixAnimation {
	
	public GameObject image;
	
	public Texture broken;
	
	public GameObject bridgeDust;
	
	protected override void DoStart ()
	{
		base.DoStart ();
		
		//Add all your animation referneces against function name keys
		AddFunction("broken", bridgeOut);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	//Use member co-routines for animation
	protected IEnumerator bridgeOut()
	{
		// The dust covers the change: it starts 2 s before the broken texture swap and stops 0.5 s
		// after it.
		bridgeDust.particleEmitter.emit = true;
		yield return new WaitForSeconds(2f);
		image.renderer.material.mainTexture = broken;
		// BridgeAnim is started but not awaited, so the dust stops 0.5 s into its 1 s crossfade.
		StartCoroutine(BridgeAnim("bridge_broken"));
		yield return new WaitForSeconds(0.5f);
		bridgeDust.particleEmitter.emit = false;
	}
	
	private IEnumerator BridgeAnim ( string animToPlay )
	{
		animation.CrossFade(animToPlay, 1.0f);
			yield return new WaitForSeconds(3.0f);
	}
}
