/*
 * Slides a tomb open by playing "CryptOpen" on another object while a separate coroutine emits
 * dust for 3.8 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TombAnim : WELRENIX.Animation.WelrenixAnimation 
{

	public GameObject inPlace;
	
	public GameObject dust;
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("tomb_slides", new AnimationFunction(Open));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator Open()
	{
		inPlace.animation.Play("CryptOpen");
		
		StartCoroutine(DoDust());

		// Open keeps running frame by frame until the clip stops playing, while DoDust keeps its
		// own fixed timing.
		while (inPlace.animation.isPlaying)
        {
			yield return null;
        }
	}
	
	protected IEnumerator DoDust()
	{
		dust.particleEmitter.emit = true;
		
			yield return new WaitForSeconds(3.8f);
			
		dust.particleEmitter.emit = false;
	}
}
