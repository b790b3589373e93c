/*
 * Registers one coroutine under "TalimarAttacksWall" that plays this object's default legacy
 * animation clip and finishes on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TalimarAttacksWall : WELRENIX.Animation.WelrenixAnimation 
{

	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("TalimarAttacksWall", new AnimationFunction(AttackIt));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator AttackIt()
	{	
		animation.Play();
		
		yield return null;
	}

}
