using UnityEngine;
using System.Collections.Generic;
using WELRENIX.Animation;
using System.Collections;

public class ArrowLeftAnim : WelrenixAnimation {

	//Assign in inspector
	public GameObject spark1;
	public GameObject spark2;
	public GameObject spark3;
	public GameObject ironShield;
	public GameObject woodenShield;
	public FadingSprite m_goblinFader;
	
	//Add all your animation references against function name keys
	protected override void DoStart()
	{
		base.DoStart();
		AddFunction("shoot", Shoot);
		AddFunction("shatter", Shatter);
		AddFunction("blocked", Blocked);
	}
	
	//override to tidy up. Removing objects, stopping single loop coroutines etc..
	public override void Stop ()
	{
	}
	
	//Use member co-routines for animation
	protected IEnumerator Shoot()
	{	//Play 
		//This animation will flow onto the next
		ShootAndFade ();
		yield return null;
	}
	
	/// <summary>
	/// Shield rises for 0.5 s, the arrow flies for 0.15 s, then sparks and the iron hit start, and
	/// the sparks stop 0.2 s later: 0.85 s in all.
	/// </summary>
	protected IEnumerator Shatter()
	{
		ironShield.animation.Play("WoodenShield");
		yield return new WaitForSeconds(0.5f);
		ShootAndFade();
		yield return new WaitForSeconds(0.15f);
		spark1.particleEmitter.emit = true;
		spark2.particleEmitter.emit = true;
		spark3.particleEmitter.emit = true;
		ironShield.animation.Play("ArrowHitShieldIron");
		yield return new WaitForSeconds(0.1f);
		ironShield.animation.Play("WoodenShieldLower");
		yield return new WaitForSeconds(0.1f);
		spark1.particleEmitter.emit = false;
		spark2.particleEmitter.emit = false;
		spark3.particleEmitter.emit = false;
	}
	
	/// <summary>
	/// Same timing as Shatter but on the wooden shield, with no sparks: 0.5 s raise, 0.15 s flight,
	/// 0.1 s hit, then lower.
	/// </summary>
	protected IEnumerator Blocked()
	{
		woodenShield.animation.Play("WoodenShield");
		yield return new WaitForSeconds(0.5f);
		ShootAndFade();
		yield return new WaitForSeconds(0.15f);
		woodenShield.animation.Play("ArrowHitShieldWooden");
		yield return new WaitForSeconds(0.1f);
		woodenShield.animation.Play("WoodenShieldLower");
	}
	
	/// <summary>
	/// All three triggers share this, so every shot also fades the goblin.
	/// </summary>
	private void ShootAndFade(){
		animation.Play("shoot_left");
		m_goblinFader.FadeTo(0.0f, -3.5f);
	}
}
