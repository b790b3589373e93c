using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.Utility;
using WELRENIX.Animation;

public class Creature_Room_84 : WelrenixAnimation {
	
	public GameObject idleImage;
	
	public GameObject attackImage;
	public GameObject attackObject;
	public GameObject attackMove;
	
	//Particles
	public ParticleSystem dust;
	public ParticleSystem rock;
	
	private SkinnedMeshFader m_fader;
	private SkinnedMeshFader m_fader_2;
	
	protected override void DoAwake ()
	{
		base.DoAwake ();
	
		//Set reference: get the SkinnedMeshFader from idleImage
		m_fader = idleImage.GetComponent<SkinnedMeshFader>();
		m_fader_2 = attackImage.GetComponent<SkinnedMeshFader>();

	}
	
	protected override void DoStart ()
	{
		//set the reference as tranparent only. DON'T USE StartCoroutine - not ready to play !
		m_fader.Alpha = 0;
		// Both meshes start hidden, and AttackPlayer shows the idle one first before handing over
		// to the attack one.
		m_fader_2.Alpha = 0;
		
		//manage global values
		attackObject.animation["Creature_84_attack"].speed = 0.5f;
		
		//Add all your animation referneces against function name keys
		AddFunction("attack", AttackPlayer);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	
	//Use member co-routines for animation
	protected IEnumerator AttackPlayer()
	{
		//State 0 is full transparent
		m_fader.FadeIn ( 0.5f );
		//Play 
		animation.Play();
		rock.enableEmission = true;
		// Timeline: idle fade and rock at 0, dust at 1.5 s, idle fades out at 2 s, attack fades in
		// at 2.9 s, particles stop at 3.15 s.
		yield return new WaitForSeconds(1.5f);
		dust.enableEmission = true;
		yield return new WaitForSeconds(0.5f);
		//State 1 is full opaque
		m_fader.FadeOut ( 0.5f );
		//Freeze until animation complete
		//It's short so it can be used
		yield return new WaitForSeconds(0.9f);
		// The attack mesh fades in as the attack clip starts, at the half speed set in DoStart.
		m_fader_2.FadeIn ( 0.5f );
		attackMove.animation.Play();
		attackObject.animation.Play("Creature_84_attack");
		//Cross dissolve to new animation
		yield return new WaitForSeconds(0.25f);
		rock.enableEmission = false;
		dust.enableEmission = false;
		//Complete !!!
		
	}
	
}
