/*
 * Drives a goblin's visual states from coroutines registered under string keys. DoAwake caches a
 * fader for each of five posed images, and DoStart hides them all before registering the
 * coroutines. Attack, Idle and Dazed blend images and play clips. Unconscious and UnconsciousDazed
 * pick a texture for the hit image, then wait on GotHit, which swaps the posed images for the hit
 * pair for one second. The dazed particle emitter is switched on only in Dazed.
 */
using System.Collections;
using WELRENIX.Animation;
using WELRENIX.Utility;
using UnityEngine;
    
public class Goblin1 : WelrenixAnimation
{
    public string ItemInstanceID;
	public GameObject idleImage;
	public GameObject attackImage;
	public GameObject dazedImage;
	public GameObject idleWeaponImage;
	public GameObject dazedWeaponImage;
	public GameObject hitImage;
	public GameObject hitWeaponImage;
	public GameObject animMove;

	public GameObject dazedFX;
	
	public Texture dazed;
	public Texture idle;
	
	public GameObject was_Hit;
	public GameObject attackAnim;
	public GameObject dazed_idle_FBX;
	public GameObject dazedFBX;
	
	/// <summary>
	/// These faders are filled in DoAwake and must exist before DoStart sets their alpha. In order
	/// they sit on the attack, idle, idle weapon, dazed and dazed weapon images.
	/// </summary>
	private SkinnedMeshFader m_fader;
	private SkinnedMeshFader m_fader2;
	private MeshFader m_fader3;
	private SkinnedMeshFader m_fader4;
	private MeshFader m_fader5;

	protected override void DoAwake()
	{
		base.DoAwake();
		
		m_fader = attackImage.GetComponent<SkinnedMeshFader>();	
		m_fader2 = idleImage.GetComponent<SkinnedMeshFader>();		
		m_fader3 =idleWeaponImage.GetComponent<MeshFader>();
		m_fader4 = dazedImage.GetComponent<SkinnedMeshFader>();		
		m_fader5 =dazedWeaponImage.GetComponent<MeshFader>();
	
	}
	
	protected override void DoStart()
	{
		base.DoStart();
		// With zero alpha, nothing posed shows until a registered coroutine fades something in.
		m_fader.Alpha = 0.0f;
		m_fader2.Alpha = 0.0f;
		m_fader3.Alpha = 0.0f;
		m_fader4.Alpha = 0.0f;
		m_fader5.Alpha = 0.0f;

		AddFunction("attack", new AnimationFunction(Attack));
		AddFunction("idle", new AnimationFunction(Idle));
		AddFunction("dazed", new AnimationFunction(Dazed));
		AddFunction("dead", new AnimationFunction(Dead));
		AddFunction("unconscious", new AnimationFunction(Unconscious));
		AddFunction("unconscious_dazed", new AnimationFunction(UnconsciousDazed));
		
	}

	public override void Stop()
	{

	}
	
	protected IEnumerator Attack()
	{
		
		m_fader2.FadeOut(0.25f);
		m_fader3.FadeOut(0.25f);
		m_fader4.FadeOut(0.25f);
		m_fader5.FadeOut(0.25f);
		
		hitWeaponImage.renderer.enabled = false;
		dazedFX.particleEmitter.emit = false; 
		
		// The short wait lets the fade-outs start just before the attack image fades in.
		yield return new WaitForSeconds(0.01f);

		m_fader.FadeIn(0.25f);

		
		animMove.animation.Play("Goblin_25_Attack");
		
		// Speeds are set before playing, so both CloseUp and the 1.5 s crossfade into Idle run at
		// half speed.
		attackAnim.animation["Idle"].speed = 0.5f;
		attackAnim.animation["CloseUp"].speed = 0.5f;
		attackAnim.animation.Play("CloseUp");
		attackAnim.animation.CrossFade("Idle",1.5f);
		
		
	}
	
	protected IEnumerator Idle()
	{
		
		dazed_idle_FBX.animation.CrossFade("Goblin_25_idle", 0.5f);
		
		dazedFX.particleEmitter.emit = false; 
		
		yield return null;
		
	}
	
	protected IEnumerator Dazed()
	{
		yield return new WaitForSeconds(0.01f);
		
		dazedFBX.animation.Play("Default Take");
		
		dazedFX.particleEmitter.emit = true; 
		
			
	}
	
	protected IEnumerator Dead()
	{
		
		yield return null;
	}

	protected IEnumerator Unconscious()
	{
		hitImage.renderer.material.mainTexture = idle;
		
		// Yielding on StartCoroutine makes this coroutine finish only after GotHit's one-second
		// display ends.
		yield return StartCoroutine(GotHit());
	}
	
	protected IEnumerator UnconsciousDazed()
	{
		hitImage.renderer.material.mainTexture = dazed;
		
		yield return StartCoroutine(GotHit());
	}
	
	protected IEnumerator GotHit()
	{
		// Renderer flags are separate from fader alpha, so these images stay hidden whatever their
		// alpha is.
		attackImage.renderer.enabled = false;
		idleImage.renderer.enabled = false;
		idleWeaponImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		
		dazedFX.particleEmitter.emit = false; 
		
		hitImage.renderer.enabled = true;
		hitWeaponImage.renderer.enabled = true;
		
		was_Hit.animation.Play();

		yield return new WaitForSeconds(1.0f);
		
		hitImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
	}
}
