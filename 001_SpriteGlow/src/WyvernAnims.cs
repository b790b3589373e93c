/*
 * Animates a wyvern whose lift-off and attack images show the bladed sun or not, depending on a
 * saved global flag. It also moves the wyvern between lift-off, attack, landing and dazed states.
 * Start sets the textures and registers six handlers, and blade_taken re-reads the flag. Each
 * state handler toggles the dazed-star emitter, the image renderers and the clips on the separate
 * child objects.
 */
using System.Collections;

using UnityEngine;

using WELRENIX;
using WELRENIX.Animation;
using WELRENIX.Save;
using WELRENIX.GameData.Serializables;

public class WyvernAnims : WelrenixAnimation 
{
	public GameObject liftOff;
	public GameObject attack;
	public GameObject eating;
	public GameObject paralyzed;
	public GameObject rootWyvern;
	public Texture liftOff_with;
	public Texture liftOff_without;
	public Texture attack_with;
	public Texture attack_without;
	public Texture eating_with;
	public Texture eating_without;
	public GameObject liftOff_image;
	public GameObject attack_image;
	public GameObject eating_image;
	public GameObject paralyzed_image;
	public GameObject bladeSun;
	public GameObject dazedStars;
	public ParticleSystem cloud;
	
	
	protected override void DoStart() 
	{
		base.DoStart();
		SetTextures();
		AddFunction("blade_taken", new AnimationFunction(BladeTaken));
		AddFunction("lift_off", new AnimationFunction(LiftOff));
		AddFunction("attack", new AnimationFunction(Attack));
		AddFunction("eating", new AnimationFunction(Eating));
		AddFunction("landing", new AnimationFunction(Landing));
		AddFunction("paralyzed", new AnimationFunction(Paralyzed));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	private void SetTextures()
	{
		// Writing through sharedMaterials changes the material assets themselves, so every
		// renderer sharing them shows the new texture too. The eating image gets the "without"
		// texture whatever the flag says.
		foreach(Material mat in eating_image.renderer.sharedMaterials)
		{
			mat.mainTexture = eating_without;
		}
		
		// The flag counts as set only when the state exists and its value is exactly "yes". A
		// missing state or any other value shows the textures that include the blade.
		GlobalState state = SaveSystem.Instance.GetGlobalState("bladed_sun_taken");
		if((state != null) && (state.Value == "yes"))
		{
			foreach(Material mat in liftOff_image.renderer.sharedMaterials)
			{
				mat.mainTexture = liftOff_without;
			}
			
			foreach(Material mat in attack_image.renderer.sharedMaterials)
			{
				mat.mainTexture = attack_without;
			}
		}
		else
		{
			foreach(Material mat in liftOff_image.renderer.sharedMaterials)
			{
				mat.mainTexture = liftOff_with;
			}
			
			foreach(Material mat in attack_image.renderer.sharedMaterials)
			{
				mat.mainTexture = attack_with;
			}
		}
	}
	
	protected IEnumerator BladeTaken()
	{
		SetTextures();
		yield return null;
	}
	
	protected IEnumerator LiftOff()
	{
		dazedStars.particleEmitter.emit = false;
		liftOff_image.renderer.enabled = true;
		eating.animation.Stop();
		liftOff.animation.CrossFade("LiftOff", 0.25f);
		rootWyvern.animation.CrossFade("FlyAway", 0.5f);
		// After one second the lift-off clip is stopped, while the root's FlyAway cross-fade
		// carries on.
		yield return new WaitForSeconds(1.0f);
		liftOff.animation.Stop();
	}
	
	protected IEnumerator Attack()
	{
		// The cloud emits for two seconds before the images switch. Afterwards only the attack
		// image is visible, and the root returns to its bobbing loop.
		cloud.enableEmission = true;
		yield return new WaitForSeconds(2.0f);
		attack_image.renderer.enabled = true;
		eating_image.renderer.enabled = false;
		liftOff_image.renderer.enabled = false;
		attack.animation.Play();
		liftOff.animation.Stop();
		
		rootWyvern.animation.Stop();
		rootWyvern.animation.Play("WyvernBobing");
		dazedStars.particleEmitter.emit = false;
		cloud.enableEmission = false;
	}
	
	protected IEnumerator Eating()
	{
		dazedStars.particleEmitter.emit = false;
		yield return null;
	}
	
	protected IEnumerator Landing()
	{
		dazedStars.particleEmitter.emit = false;
		liftOff.animation.Play("Default Take");
		eating.animation.Play();
		rootWyvern.animation.Play("LiftOff");
		yield return new WaitForSeconds(2.0f);
		rootWyvern.animation.CrossFade("WyvernBobing", 0.5f);
	}
	
	protected IEnumerator Paralyzed()
	{
		dazedStars.particleEmitter.emit = true;
		yield return null;
	}
}
