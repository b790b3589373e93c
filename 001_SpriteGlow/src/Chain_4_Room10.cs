using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Animation;

/// <summary>
/// Pull plays this chain's own named clip and returns the next frame; all four chains register the
/// same pull key.
/// </summary>
public class Chain_4_Room10 : WelrenixAnimation
{
	protected override void DoStart ()
	{
		base.DoStart ();
		
		//Add all your animation references against function name keys
		AddFunction("pull", Pull);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action		
	}
	
	//Use member co-routines for animation
	protected IEnumerator Pull()
	{
		//Play 
		animation.Play("Chain_4_room10");
		//This animation will flow onto the next
		yield return null;
	}
}
