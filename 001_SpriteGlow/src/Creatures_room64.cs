/*
 * Sequences two creatures and a lightning elemental through three keys. appears shows both
 * creatures. attacks runs the rock and dust particles, fades in the attacking mesh and hides the
 * creatures. electrocute plays the elemental, bursts the arc and ball emitters, then hides the
 * creatures and switches off the lightning, arrow, spark, arc and ball emitters.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Utility;
using WELRENIX.Animation;
using System.Collections.Generic;

public class Creatures_room64 : WelrenixAnimation {
	
	public GameObject creature_1;

	public GameObject creature_2;
	
	public GameObject attacking;
	public GameObject attackingAnim;
	public GameObject arcLightning;
	public GameObject leftBall;
	public GameObject rightBall;
	public GameObject elemental;
	
	//Particles
	public ParticleSystem lightning_1;
	public ParticleSystem lightning_2;
	public ParticleSystem lightning_3;
	public ParticleSystem lightning_4;
	public ParticleSystem arrows;
	public ParticleSystem middleSparks;
	public ParticleSystem dust;
	public ParticleSystem rock;
	
	private SkinnedMeshFader m_fader;
	
	protected override void DoAwake ()
	{
		base.DoAwake ();
	
		//Set reference: get the SkinnedMeshFader from attacking
		m_fader = attacking.GetComponent<SkinnedMeshFader>();

	}
	
	protected override void DoStart ()
	{
		// After the base setup, the attacking clip is slowed to half speed and the attacking mesh
		// is made fully transparent, ready for Attack to fade it in.
		base.DoStart();
		//manage global values
		attackingAnim.animation["Default Take"].speed = 0.5f;
		
		//set the reference as tranparent only. DON'T USE StartCoroutine - not ready to play !
		m_fader.Alpha = 0;
		
		//Add all your animation referneces against function name keys
		AddFunction("appears", Appear);
		AddFunction("attacks", Attack);
		AddFunction("electrocute", Release);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	
	//Use member co-routines for animation
	protected IEnumerator Appear()
	{
		creature_1.renderer.enabled = true;
		creature_2.renderer.enabled = true;
		yield return null;
	}
	
	/// <summary>
	/// Timeline from the key: the elemental animation starts at 0 s, the arc at 1.3 s and both
	/// balls at 1.5 s. At 2.5 s everything listed below is hidden or stopped.
	/// </summary>
	protected IEnumerator Release()
	{
		//Play 
		elemental.animation.Play();
		yield return new WaitForSeconds(1.3f);
		arcLightning.particleEmitter.emit = true;
		yield return new WaitForSeconds(0.2f);
		leftBall.particleEmitter.emit = true;
		rightBall.particleEmitter.emit = true;
		yield return new WaitForSeconds(1f);
		creature_1.renderer.enabled = false;
		creature_2.renderer.enabled = false;
		elemental.particleSystem.enableEmission = false;
		arcLightning.particleEmitter.emit =false;
		leftBall.particleEmitter.emit = false;
		rightBall.particleEmitter.emit = false;
		lightning_1.enableEmission = false;
		lightning_2.enableEmission = false;
		lightning_3.enableEmission = false;
		lightning_4.enableEmission = false;
		arrows.enableEmission = false;
		middleSparks.enableEmission = false;
		//Complete !!!
		
	}
	
	/// <summary>
	/// Rock starts at 0 s and dust at 1 s. At 2.5 s the attacking mesh starts fading in while the
	/// creatures are hidden. Both particles stop at 3.5 s.
	/// </summary>
	protected IEnumerator Attack()
	{
		rock.enableEmission = true;
		yield return new WaitForSeconds(1f);
		dust.enableEmission = true;
		
		yield return new WaitForSeconds(1.5f);
		m_fader.FadeIn(0.5f);
		creature_1.renderer.enabled = false;
		creature_2.renderer.enabled = false;
		yield return new WaitForSeconds(1f);
		rock.enableEmission = false;
		dust.enableEmission = false;
		//Complete !!!
		
	}
	
}
