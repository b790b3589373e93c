using UnityEngine;
using System.Collections.Generic;
using WELRENIX.Animation;
using System.Collections;
using WELRENIX.Input;

public class CameraShake : WelrenixAnimation {

	//Assign in inspector
	public AnimationClip HitAnimation;
	public AnimationClip EarthQuake;
	
	public float Duration
	{
		get; private set;
	}
	
	//Add all your animation references against function name keys
	protected override void DoStart()
	{
		base.DoStart();
		AddFunction("Hit", Hit);
		AddFunction("Quake", Quake);
	}
	
	//override to tidy up. Removing objects, stopping single loop coroutines etc.. 
	//or destruction on complete
	public override void Stop ()
	{
		animation.Stop();
	}
	
	//Use member co-routines for animation
	protected IEnumerator Hit()
	{
		// Both triggers share this object's Animation, so setting the clip and playing replaces
		// whichever shake is running, and Stop halts either one.
		animation.clip = HitAnimation;
		animation.Play();
		yield return null;
	}
	
	protected IEnumerator Quake()
	{
		animation.clip = EarthQuake;
		animation.Play();
		yield return null;
	}
}
