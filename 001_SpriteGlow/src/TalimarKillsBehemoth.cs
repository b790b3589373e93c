/*
 * Registers one coroutine under "TalimarKillsBehemoth" that starts this object's default legacy
 * animation clip and ends after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalimarKillsBehemoth : WELRENIX.Animation.WelrenixAnimation 
{
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("TalimarKillsBehemoth", new AnimationFunction(KillIt));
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
