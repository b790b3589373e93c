/*
 * Drives a water elemental's effects through two named coroutines registered at start. One plays
 * an irate clip and cross-fades back to idle. The other turns three water particle systems into
 * short bursts for four seconds and then restores a slow idle flow.
 */
using System.Collections;

using UnityEngine;

using WELRENIX.Animation;

public class WaterElemental : WelrenixAnimation 
{
	public ParticleSystem idleWater_1;
	public ParticleSystem idleWater_2;
	public ParticleSystem idleWater_3;
	public GameObject waterElemental;
	
	public WaterElemental()
	{

	}
	
	protected override void DoStart()
	{
		base.DoStart();
		AddFunction("water_elemental_irate", new AnimationFunction(IrateWater));
		AddFunction("water_elemental_taken", new AnimationFunction(WaterTaken));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	private IEnumerator IrateWater()
	{
		waterElemental.animation.Play("WaterElementalIrate");
		// Waiting 2.3 seconds lets the irate clip play before the half-second cross-fade to idle
		// starts; a longer clip would be cut off by the fade.
		yield return new WaitForSeconds(2.3f);
		waterElemental.animation.CrossFade("WaterElementalIdle", 0.5f);
	}
	
	protected IEnumerator WaterTaken()
	{
		// For four seconds each system emits 5 particles per second that live 0.2 s. The end of
		// this coroutine then sets them back to 1 per second living 1 s.
		idleWater_1.emissionRate = 5;
		idleWater_1.startLifetime = 0.2f;
		idleWater_2.emissionRate = 5;
		idleWater_2.startLifetime = 0.2f;
		idleWater_3.emissionRate = 5;
		idleWater_3.startLifetime = 0.2f;
		animation.Play("Water_Elemental");
		yield return new WaitForSeconds(4.0f);
		idleWater_1.emissionRate = 1;
		idleWater_1.startLifetime = 1.0f;
		idleWater_2.emissionRate = 1;
		idleWater_2.startLifetime = 1.0f;
		idleWater_3.emissionRate = 1;
		idleWater_3.startLifetime = 1.0f;
	}
}
