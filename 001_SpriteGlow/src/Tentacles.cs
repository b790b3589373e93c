/*
 * Plays a tentacle attack, registered under "attack", as a 3.25-second chain. The water-spray clip
 * starts first, mist emits for one second from the 1.5-second mark, and then the fourth tentacle's
 * image is shown, with its clip starting 0.75 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tentacles : WELRENIX.Animation.WelrenixAnimation 
{

	public GameObject tentacle4;
	public GameObject image4;
	
	public ParticleSystem waterSpray;
	public GameObject bubbles;
	
	public ParticleSystem mist;
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("attack", new AnimationFunction(AttackSpray));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator AttackSpray()
	{
		waterSpray.animation.Play();
		
			yield return new WaitForSeconds(1.5f);
			
		mist.enableEmission = true;
		
			yield return new WaitForSeconds(1.0f);

		mist.enableEmission = false;
		
		image4.renderer.enabled = true;

			yield return new WaitForSeconds(0.75f);
	
		tentacle4.animation.Play();
	}

}
