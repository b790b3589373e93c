using UnityEngine;
using System.Collections;
using WELRENIX.Animation;
using System.Collections.Generic;

public class Behemoth : WelrenixAnimation {
	
	public GameObject idle;
	public GameObject idleImage;
	public GameObject idleHeadImage;
	public GameObject barrierParticle;
	
	public ParticleEmitter winParticle1;
	public ParticleEmitter winParticle2;
	
	protected override void DoStart ()
	{
		base.DoStart ();
		
		//calls DoStart in the super class, where it collects all WelrenixAnimations 
		//then allows groups to be played - just easier then threaded start up subscribe !
		
		//manage global values
		idle.animation["BehemothIdleLoop"].speed = 0.25f;
		idle.animation["Flinch_1"].speed = 0.35f;
		
		
		//Add all your animation referneces against function name keys
		AddFunction("hurt", Flinched);
		AddFunction("destroyed", Dying);
		AddFunction("barrier", Barrier);
		AddFunction("win", Win);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	
	//Use member co-routines for animation
	protected IEnumerator Flinched()
	{
		// After 1 s the idle loop blends back in over 1.5 s, whether or not Flinch_1 has finished.
		idle.animation.CrossFade("Flinch_1", 0.2f);
		yield return new WaitForSeconds(1f);
		idle.animation.CrossFade("BehemothIdleLoop", 1.5f);
	}
	
	protected IEnumerator Dying()
	{
		// Dying plays the same flinch, but after 2 s it hides both images instead of returning to
		// idle.
		idle.animation.CrossFade("Flinch_1", 0.2f);
		yield return new WaitForSeconds(2f);
		idleImage.renderer.enabled = false;
		idleHeadImage.renderer.enabled = false;
	}
	
	protected IEnumerator Barrier()
	{
		// The barrier emits for 3 s, while Win turns its emitters on and never off.
		barrierParticle.particleEmitter.emit = true;
		yield return new WaitForSeconds(3f);
		barrierParticle.particleEmitter.emit = false;
	}
	
	//Use member co-routines for animation
	protected IEnumerator Win()
	{
		winParticle1.emit = true;
		winParticle2.emit = true;
		yield return null;
	}
	
}
