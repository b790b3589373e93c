/*
 * Scripts a staged fight in three timed coroutines that play legacy animation clips, toggle
 * particle emission and cue sounds through SoundManager. DoStart registers each coroutine with the
 * base class under a string key, and nothing in this class starts them itself, so their order
 * comes from whatever invokes those keys. Attack starts Flinched as a parallel coroutine, so the
 * behemoth's flinch overlaps the splash and the return to idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Sound;

public class ShootEntityStaff3 : WELRENIX.Animation.WelrenixAnimation 
{

	public GameObject entity_3;
	public ParticleSystem staffFire;
	
	public GameObject darkSplash_1;
	public GameObject darkSplash_2;
	public GameObject darkSplash_3;
	public GameObject darkSplash_4;
	public GameObject darkSplash_5;
	
	public GameObject behemoth;
	/// <summary>
	/// Holds the suffix chosen by Attack, and is only read right after Attack sets it.
	/// </summary>
	private string behemothNum = string.Empty;
		
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("ShootStaffAtEntity3", new AnimationFunction(ShootStaff));
		AddFunction("Entity_3_Appear", new AnimationFunction(AppearAnim));
		AddFunction("Entity3_Attack", new AnimationFunction(Attack));
		
	}
	
	public override void Stop()
	{
	}
	
	// ------------------------------------------------------------------------
	protected IEnumerator ShootStaff()
	{
		SoundManager.Instance.FadeClip("staff_loop_1", 0.25f, 3f);
		SoundManager.Instance.FadeClip("staff_loop_2", 0.25f, 3f);
		
		animation.Play();
		
			// The three waits add up to 10.5 seconds from the first fade to the leave crossfade,
			// and the hit reaction starts at the 4-second mark.
			yield return new WaitForSeconds(2.5f);

		SoundManager.Instance.Play("staff_blast", 0.6f);
		SoundManager.Instance.FadeClip("staff_loop_1", 0.0f, 1f);
		SoundManager.Instance.FadeClip("staff_loop_2", 0.0f, 1f);
		
			yield return new WaitForSeconds(1.5f);

		staffFire.enableEmission = true;
		
		entity_3.animation.CrossFade("Entity3_Hit", 0.2f);

			yield return new WaitForSeconds(6.5f);
			
		staffFire.enableEmission = false;
		
		entity_3.animation.CrossFade("Entity3_Leave", 0.5f);


	}
	
	protected IEnumerator AppearAnim()
	{
		entity_3.animation.Play("Entity3_Appear");
		
			yield return new WaitForSeconds(3.1f);
			
		entity_3.animation.CrossFade("Entity3_Idle", 0.5f);
	}
	
	protected IEnumerator Attack()
	{
		entity_3.animation.Play("Entity3_Attack");
		
			yield return new WaitForSeconds(1.0f);
			
		darkSplash_1.particleEmitter.emit = true;
		darkSplash_2.particleEmitter.emit = true;
		darkSplash_3.particleEmitter.emit = true;
		darkSplash_4.particleEmitter.emit = true;
		darkSplash_5.particleEmitter.emit = true;
		
		// Random.value lies in [0, 1], so each clip has about even odds: a roll of 0.3 plays
		// "behemoth_hurt_1" and a roll of 0.7 plays "behemoth_hurt_2".
		if (Random.value < 0.5f)
            behemothNum = "1";
		else
            behemothNum = "2";
					
		SoundManager.Instance.Play("behemoth_hurt_" + behemothNum);
		
		// StartCoroutine returns at Flinched's first yield, so the flinch runs alongside the rest
		// of this method rather than before it.
		StartCoroutine(Flinched());

			// The five splashes emit for only a quarter second, and the figure returns to idle 2
			// seconds later, 3.25 seconds after the attack clip started.
			yield return new WaitForSeconds(0.25f); 
			
		darkSplash_1.particleEmitter.emit = false;
		darkSplash_2.particleEmitter.emit = false;
		darkSplash_3.particleEmitter.emit = false;
		darkSplash_4.particleEmitter.emit = false;
		darkSplash_5.particleEmitter.emit = false;
		
			yield return new WaitForSeconds(2.0f);
				
		entity_3.animation.CrossFade("Entity3_Idle", 0.5f);
	}
	
	protected IEnumerator Flinched()
	{
		behemoth.animation.CrossFade("Flinch_1", 0.2f);
		
			yield return new WaitForSeconds(1.0f);
		
		behemoth.animation.CrossFade("BehemothIdleLoop", 1.5f);
	}
}
