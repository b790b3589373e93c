/*
 * Registers the "BarrierFlash" key, which plays this object's default animation and finishes after
 * one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Animation;

public class BarrierFlash : WelrenixAnimation {

	protected override void DoStart ()
	{
		base.DoStart ();
		
		AddFunction("BarrierFlash", Flash);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	protected IEnumerator Flash()
	{
		animation.Play();
		yield return null;
	}
}
