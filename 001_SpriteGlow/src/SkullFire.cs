/*
 * Registers one coroutine under "SkullFire" that plays this object's default legacy animation clip
 * and then finishes after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkullFire : WELRENIX.Animation.WelrenixAnimation 
{

	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("SkullFire", new AnimationFunction(FireIt));
	}
	
	public override void Stop()
	{
	}
	
	protected IEnumerator FireIt()
	{	
		animation.Play();

		yield return null;
	}

}
