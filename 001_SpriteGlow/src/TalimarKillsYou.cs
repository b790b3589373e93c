/*
 * Registers one coroutine under "TalimarKillsYou" that plays the default legacy animation clip
 * here and then ends on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalimarKillsYou : WELRENIX.Animation.WelrenixAnimation 
{

	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("TalimarKillsYou", new AnimationFunction(KillIt));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator KillIt()
	{	
		animation.Play();
		yield return null;
	}

}
