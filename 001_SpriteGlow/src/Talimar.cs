/*
 * Animates a figure and its staff through registered coroutines: appearing in purple fire,
 * powering up the staff in stages, attacking, and being destroyed. DoAwake caches a
 * SkinnedMeshFader on the idle image and a MeshFader on the idle staff image, and DoStart sets
 * both to alpha 0 so Appear can fade them in. The four staff-fire emitters are shared state:
 * PowerUp1, PowerUp2 and PowerUp3 switch on one, three and four of them, while AttacksBehemoth and
 * Destroyed switch all four off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Utility;

public class Talimar : WELRENIX.Animation.WelrenixAnimation 
{	
	public GameObject attackingBehemothImage;
	public GameObject attackingPlayerImage;
	public GameObject talimarIdleImage;
	
	public GameObject idle;
	public GameObject attackingBehemoth;
	public GameObject attackingPlayer;

	public ParticleSystem staffFire_1;
	public ParticleSystem staffFire_2;
	public ParticleSystem staffFire_3;
	public ParticleSystem staffFire_4;

	public GameObject talimarStaff;
	public GameObject staffImageIdle;
	public GameObject staffImageAttack;

	public GameObject purpleFire_1;
	public GameObject purpleFire_2;
	
	public ParticleSystem staffLight_1;
	public ParticleSystem staffLight_2;
	public ParticleSystem staffLight_3;
	public ParticleSystem staffLight_4;
	public ParticleSystem staffLight_5;
	public ParticleSystem staffLight_6;
	public ParticleSystem staffLight_7;
	public ParticleSystem staffLight_8;
	public ParticleSystem staffLight_9;
	public ParticleSystem staffLight_10;
	public ParticleSystem staffLight_11;

	private SkinnedMeshFader m_fader;
	private MeshFader m_fader2;
	
    protected override void DoAwake()
    {
        base.DoAwake();

        m_fader = talimarIdleImage.GetComponent<SkinnedMeshFader>();
        m_fader2 = staffImageIdle.GetComponent<MeshFader>();
    }

    protected override void DoStart()
    {
        base.DoStart();

		m_fader.Alpha = 0.0f;
		m_fader2.Alpha = 0.0f;

		AddFunction("appear", new AnimationFunction(Appear));
		AddFunction("attacks", new AnimationFunction(Attacks));
		// The key "wins" maps to AttacksBehemoth, not to a method of that name.
		AddFunction("wins", new AnimationFunction(AttacksBehemoth));
		AddFunction("destroyed", new AnimationFunction(Destroyed));
		AddFunction("power_1", new AnimationFunction(PowerUp1));
		AddFunction("power_2", new AnimationFunction(PowerUp2));
		AddFunction("power_3", new AnimationFunction(PowerUp3));

	}
	
	public override void Stop()
	{
	}

	protected IEnumerator Attacks()
	{
		// Light 11 leads lights 7 to 10 by half a second.
		staffLight_11.enableEmission = true;
		
			yield return new WaitForSeconds(0.5f);
			
		staffLight_7.enableEmission = true;
		staffLight_8.enableEmission = true;
		staffLight_9.enableEmission = true;
		staffLight_10.enableEmission = true;

	}
	
	protected IEnumerator AttacksBehemoth()
	{	
		// Hides the idle staff and its fire, plays the behemoth-attack clip and swaps images so
		// that only the behemoth-attack picture renders.
		staffImageIdle.renderer.enabled = false;

		staffFire_1.enableEmission = false;
		staffFire_2.enableEmission = false;
		staffFire_3.enableEmission = false;
		staffFire_4.enableEmission = false;
		
		attackingBehemoth.animation.Play();
		attackingPlayerImage.renderer.enabled = false;
		attackingBehemothImage.renderer.enabled = true;
		talimarIdleImage.renderer.enabled = false;
		
		staffLight_2.enableEmission = true;
		
			// Light 2 leads by 0.75 seconds, and then lights 1 and 3 to 6 start together.
			yield return new WaitForSeconds(0.75f);
		
		staffLight_1.enableEmission = true;

		staffLight_3.enableEmission = true;
		staffLight_4.enableEmission = true;
		staffLight_5.enableEmission = true;
		staffLight_6.enableEmission = true;

	}
	
	protected IEnumerator PowerUp1()
	{
		// PowerUp1 turns on fire 1 only, and PowerUp2 and PowerUp3 repeat that and add fires 2–3
		// and 4, so running them in any order leaves the union of those fires on.
		staffFire_1.enableEmission = true;
		talimarStaff.animation.Play("Talimar_Staff_Power");
		
		yield return new WaitForSeconds(1.5f);

        // The power clip plays for 1.5 seconds before a half-second blend to the idle clip, the
        // same in all three power-ups.
        talimarStaff.animation.CrossFade("TalimarStaffIdle", 0.5f);

	}
	
	protected IEnumerator PowerUp2()
	{
		staffFire_1.enableEmission = true;
		staffFire_2.enableEmission = true;
		staffFire_3.enableEmission = true;
		talimarStaff.animation.Play("Talimar_Staff_Power");
		
		yield return new WaitForSeconds(1.5f);

        talimarStaff.animation.CrossFade("TalimarStaffIdle", 0.5f);
	}

    protected IEnumerator PowerUp3()
    {
		staffFire_1.enableEmission = true;
		staffFire_2.enableEmission = true;
		staffFire_3.enableEmission = true;
		staffFire_4.enableEmission = true;
		talimarStaff.animation.Play("Talimar_Staff_Power");
		
		yield return new WaitForSeconds(1.5f);

        talimarStaff.animation.CrossFade("TalimarStaffIdle", 0.5f);		
	}

	protected IEnumerator Appear()
	{
		purpleFire_1.particleEmitter.emit = true;
		purpleFire_2.particleEmitter.emit = true;
		
			// The images start fading 1.5 seconds after the fire starts, and the fire stops one
			// second after that.
			yield return new WaitForSeconds(1.5f);

        m_fader.FadeIn(2);
        m_fader2.FadeIn(2);

		
			yield return new WaitForSeconds(1.0f);
	
		purpleFire_1.particleEmitter.emit = false;
		purpleFire_2.particleEmitter.emit = false;	
	}
	
	protected IEnumerator Destroyed()
	{
		purpleFire_1.particleEmitter.emit = true;
		purpleFire_2.particleEmitter.emit = true;
		
			// The two waits give the purple fire 2.5 seconds before it and all four staff fires
			// are switched off.
			yield return new WaitForSeconds(1.5f);

		
			yield return new WaitForSeconds(1.0f);
	
		purpleFire_1.particleEmitter.emit = false;
		purpleFire_2.particleEmitter.emit = false;
		
		staffFire_1.enableEmission = false;
		staffFire_2.enableEmission = false;
		staffFire_3.enableEmission = false;
		staffFire_4.enableEmission = false;
	}
}
