/*
 * Gives an air elemental four keyed coroutines, registered in DoStart, that play its clips, change
 * emission and move the big tornado particle. DoStart stores the tornado's starting position so
 * that TransformBig can put it back there while its fader runs. SuckedIn sets the Air emission
 * rate to 100 before switching clips. Irate sets it to 20 only after three seconds.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Main;
using WELRENIX.Sound;
using WELRENIX.Animation;

public class AirElemental : WelrenixAnimation
{
	public ParticleSystem Air;
	public ParticleSystem bigParticle;
	public ClumsyParticleFader bigTornadoFader;
	private Vector3 bigTornadoPosition;

	protected override void DoStart ()
	{
		base.DoStart ();
		
		//manage global values
		bigTornadoPosition = bigParticle.transform.position;
		
		AddFunction("air_elemental_irate", Irate);
		AddFunction("air_elemental_taken", SuckedIn);
		AddFunction("transform_small", TransformSmall);
		AddFunction("air_elemental_big_appears", TransformBig);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	protected IEnumerator SuckedIn ()
	{
		animation.Play("AirIrate");
		Air.emissionRate = 100;
		yield return new WaitForSeconds(1f);
		animation.Play("AirElementTaken");
	}
	
	protected IEnumerator Irate ()
	{
		animation.Play("AirIrate");
		yield return new WaitForSeconds(3f);
		Air.emissionRate = 20;
	}
	
	protected IEnumerator TransformSmall ()
	{
		bigParticle.animation.Play();
		yield return new WaitForSeconds(3.5f);
	}
	
	protected IEnumerator TransformBig ()
	{
		bigTornadoFader.Fade(0, 1, 3.5f);
		bigParticle.transform.position = bigTornadoPosition;
		yield return new WaitForSeconds(3.5f);
	}
}
