/*
 * Plays a wooden shield being burnt as a chain of timed Invoke calls. The shield clip starts at
 * half speed, and the hit clip follows at 0.9 s. At 1.15 s it cross-fades to the withstand pose
 * with fire and sparks. At 1.5 s the sparks stop while the fire keeps going. At 2.0 s everything
 * stops, and the shield image fades out over 0.75 s.
 */
using System.Collections;

using UnityEngine;

using WELRENIX.Animation;

public class WoodenShieldAnim : WelrenixAnimation 
{
	public ParticleSystem shieldFire;
	public GameObject sparks1;
	public GameObject sparks2;
	public GameObject woodenShieldImage;
	public FadingSprite m_fadingSprite;
	
	public WoodenShieldAnim()
	{

	}
	
	protected override void DoAwake()
	{
		// Call default followed by the custom code 
		base.DoAwake();
		
		m_fadingSprite = woodenShieldImage.GetComponent<FadingSprite>();
	}
	
	protected override void DoStart()
	{
		base.DoStart();
		
		// Starting fully opaque gives the final FadeOut a visible image to fade from.
		m_fadingSprite.Alpha = 1;
		
		AddFunction("destroyed", new AnimationFunction(Destroyed));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	protected IEnumerator Destroyed()
	{
		animation["WoodenShield"].speed = 0.5f;
		animation.Play("WoodenShield");
		Invoke("Hit", 0.9f);
		Invoke("DestroyShield", 1.5f);
		yield return null;
	}
	
	private void Hit()
	{
		animation.Play("HitByFire");
		Invoke("Withstand", 0.25f);
	}
	
	private void Withstand()
	{
		animation.CrossFade("Withstand", 0.5f);
		shieldFire.enableEmission = true;
		sparks1.particleEmitter.emit = true;
		sparks2.particleEmitter.emit = true;
	}
	
	private void Lower()
	{
		animation.Stop();
		Invoke ("StopFire", 0.5f);
	}
	
	private void StopFire()
	{
		m_fadingSprite.FadeOut(0.75f);
		shieldFire.enableEmission = false;
		sparks1.particleEmitter.emit = false;
		sparks2.particleEmitter.emit = false;
	}
	
	private void DestroyShield()
	{
		shieldFire.enableEmission = true;
		sparks1.particleEmitter.emit = false;
		sparks2.particleEmitter.emit = false;		
		Invoke("StopFire", 0.5f);
	}
}
