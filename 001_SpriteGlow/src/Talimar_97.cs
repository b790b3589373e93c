/*
 * Switches a figure between idle and wall-attack poses by toggling which image plane renders and
 * by firing staff and explosion effects. DoStart registers AttacksWall under "fires" and Attacks
 * under "attacks", so the keys do not match the method names. AttacksWall hides the staff and idle
 * images and runs a 4.8-second chain of staff fire and explosions, while Attacks restores the idle
 * images and lights the second set of staff fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Talimar_97 : WELRENIX.Animation.WelrenixAnimation 
{
	// image planes
	public GameObject attackingWallImage;
	public GameObject talimarIdleImage;
	public GameObject staffImage;
	
	// animated objs
	public GameObject idle;
	public GameObject attackingWall;
	
	//staff particles	
	public ParticleSystem staffFire_1;
	public ParticleSystem staffFire_2;
	public ParticleSystem staffFire_3;
	
	public ParticleSystem staffFire_4;
	public ParticleSystem staffFire_5;
	public ParticleSystem staffFire_6;
	public ParticleSystem staffFire_7;
	public ParticleSystem staffFire_8;
	public ParticleSystem staffFire_9;
	
	// staff lightning particle
	public ParticleSystem staffLightning;
	
	// explosions
	public GameObject explosion_1;
	public GameObject explosion_2;
	public GameObject explosion_3;
	public GameObject explosion_4;
	
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("fires", new AnimationFunction(AttacksWall));
		AddFunction("attacks", new AnimationFunction(Attacks));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator Attacks()
	{
		// Undoes the image swap made by AttacksWall: the wall-attack image is hidden and the idle
		// and staff images are shown again.
		attackingWallImage.renderer.enabled = false;
		
		idle.animation.Play();
		
		staffImage.renderer.enabled = true;
		talimarIdleImage.renderer.enabled = true;
		staffFire_5.enableEmission = true;
				
			yield return new WaitForSeconds(0.5f);
			
		staffFire_6.enableEmission = true;
		staffFire_7.enableEmission = true;
		staffFire_8.enableEmission = true;
		staffFire_9.enableEmission = true;
	
	}
	
	protected IEnumerator AttacksWall()
	{
		staffImage.renderer.enabled = false;
		
		attackingWall.animation.Play();
		
		attackingWallImage.renderer.enabled = true;
		talimarIdleImage.renderer.enabled = false;
		
		staffFire_2.enableEmission = true;
		
			// Fire 2 leads by 1.3 seconds; fires 1 and 4 and the explosions then start together,
			// fires 1 and 2 stop 2 seconds later, and fire 4 and the explosions stop 1.5 seconds
			// after that.
			yield return new WaitForSeconds(1.3f);

		staffFire_1.enableEmission = true;
		
		staffFire_4.enableEmission = true;
		
		explosion_1.particleEmitter.emit = true;
		explosion_2.particleEmitter.emit = true;
		explosion_3.particleEmitter.emit = true;
		explosion_4.particleEmitter.emit = true;
	
			yield return new WaitForSeconds(2.0f);
			
		staffFire_1.enableEmission = false;
		staffFire_2.enableEmission = false;
		
			yield return new WaitForSeconds(1.5f);
			
		staffFire_4.enableEmission = false;
		
		explosion_1.particleEmitter.emit = false;
		explosion_2.particleEmitter.emit = false;
		explosion_3.particleEmitter.emit = false;
		explosion_4.particleEmitter.emit = false;
	}
}
