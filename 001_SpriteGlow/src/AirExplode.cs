/*
 * Plays a staged particle burst on lift_Bridge. Explode turns on this object's own emitter and
 * animation. After two seconds it swaps that emitter for mist and starts both smokes, then stops
 * the mist one second later. The smoke keeps running until drop_Bridge calls Drop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Main;
using WELRENIX.Sound;
using WELRENIX.Animation;

public class AirExplode : WelrenixAnimation
{
	public ParticleSystem mist;
	public ParticleSystem smoke_1;
	public ParticleSystem smoke_2;
	
	protected override void DoStart ()
	{
		base.DoStart ();
				
		AddFunction("lift_Bridge", Explode);
		AddFunction("drop_Bridge", Drop);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	private IEnumerator Explode ()
	{
		particleSystem.enableEmission = true;
		animation.Play();
		yield return new WaitForSeconds(2f);
		
		mist.enableEmission 	= true;
		particleSystem.enableEmission = false;
		
		//Smoke
		smoke_1.enableEmission = true;
		smoke_2.enableEmission = true;
		yield return new WaitForSeconds(1f);
		mist.enableEmission = false;
	}
	
	private IEnumerator Drop ()
	{
		smoke_1.enableEmission = false;
		smoke_2.enableEmission = false;
		
		yield return null;
	}
}
