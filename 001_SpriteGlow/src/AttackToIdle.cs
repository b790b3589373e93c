/*
 * Stages a demon's arrival on demon_appears and a bright-light effect on bright_light. Fires and
 * spikes are scheduled with Invoke, and the demon and its fire particles are shown four seconds
 * later. LightsOn raises room lighting and ramps a BleachBypass effect on the SceneCamera.
 * m_lightOn and m_bleachBypass record that state so DoDestroy can undo it.
 */
using UnityEngine;
using System.Collections.Generic;
using WELRENIX.Animation;
using System.Collections;

public class AttackToIdle : WelrenixAnimation {

	public GameObject spikeOne;
	public GameObject spikeTwo;
	public GameObject spikeThree;
	public GameObject spikeFour;
	public GameObject spikeFive;
	public GameObject demon;
	public GameObject smoke;
	
	public GameObject demonBody;
	public GameObject demonArmR;
	public GameObject demonArmL;
	
	//Assign the 5 fire objects in inspector
	public GameObject fireOne;
	public GameObject fireTwo;
	public GameObject fireThree;
	public GameObject fireFour;
	public GameObject fireFive;
	
	//Assign the 5 demon fire particles in inspector
	public ParticleSystem demonFire1;
	public ParticleSystem demonFire2;
	public ParticleSystem demonFire3;
	public ParticleSystem demonFire4;
	public ParticleSystem demonFire5;
	
	//Lighting
	private bool m_lightOn;
	private Camera m_sceneCamera;
	
	private int m_lightValue = 100;
	private float m_lightFadeDuration = 3.0f;
	
	//Bleach
	private BleachBypass m_bleachBypass;
	
	/// <summary>
	/// Keeps the last camera named SceneCamera among all enabled cameras. If none matches,
	/// m_sceneCamera stays null and is passed to BleachBypass as null.
	/// </summary>
	protected override void DoAwake ()
	{
		base.DoAwake ();
		
		//Set reference: get the Camera, where 'name == SceneCamera'
		foreach(Camera c in Camera.allCameras) {
			    if (c.name == "SceneCamera"){
				   m_sceneCamera = c;
					}
			}
	}
	
	protected override void DoStart ()
	{
		base.DoStart();
		
		//Add all the animation function keys
		AddFunction("bright_light", LightsOn);
		AddFunction("demon_appears", AnimationRoutine);
	}
	
	/// <summary>
	/// Coroutines are stopped first so that no Bleach ramp keeps writing to the effect after it is
	/// deactivated. Room lighting is ended only if LightsOn forced it on.
	/// </summary>
	protected override void DoDestroy ()
	{
		base.DoDestroy();
		StopAllCoroutines();
		
		//Handle failsafe on destruction
		if ( m_lightOn )
		{
			LightingManager.Instance.ForceRoomLightingEnd (m_lightFadeDuration);
		}
		
		if (m_bleachBypass != null)			
			{
			   m_bleachBypass.Deactivate(); 
			   m_bleachBypass = null;		
			}
	}
	
	public override void Stop ()
	{
	}

	//Animation Routine
	protected IEnumerator AnimationRoutine()
	{
	smoke.SetActive(true);
  	// Fires appear at 0, 0.5, 1, 1.5 and 2 s. Spikes appear at 2.2 s (one), 2.5 s (four), 2.8 s
  	// (three), 3.1 s (two) and 3.4 s (five), all before the four-second wait ends.
  	Invoke("Spike1", 2.2f);
	Invoke("Spike2", 3.1f);
	Invoke("Spike3", 2.8f);
	Invoke("Spike4", 2.5f);
	Invoke("Spike5", 3.4f);
	
	Invoke("Fire1", 0f);
	Invoke("Fire2", 0.5f);
	Invoke("Fire3", 1f);
	Invoke("Fire4", 1.5f);
	Invoke("Fire5", 2f);
	yield return new WaitForSeconds(4f);
	demon.animation.Play("demon_appears");
	demonBody.renderer.enabled = true;
	demonArmR.renderer.enabled = true;
	demonArmL.renderer.enabled = true;
	demonFire1.enableEmission = true;
	demonFire2.enableEmission = true;
	demonFire3.enableEmission = true;
	demonFire4.enableEmission = true;
	demonFire5.enableEmission = true;
	// Polls every frame until the demon's clip ends, so the idle cross-fade on this object starts
	// only afterwards.
	while (demon.animation.isPlaying)
		yield return null;
	animation.CrossFade("demon_idle");
	}
	
	//Invoked functions
	
	private void Spike1()
	{
	spikeOne.SetActive(true);
	}
	
	private void Spike2()
	{
	spikeTwo.SetActive(true);
	}
	
	private void Spike3()
	{
	spikeThree.SetActive(true);
	}
	
	private void Spike4()
	{
	spikeFour.SetActive(true);
	}
	
	private void Spike5()
	{
	spikeFive.SetActive(true);
	}
	
	private void Fire1()
	{
	fireOne.SetActive(true);
	}
	
	private void Fire2()
	{
	fireTwo.SetActive(true);
	}
	
	private void Fire3()
	{
	fireThree.SetActive(true);
	}
	
	private void Fire4()
	{
	fireFour.SetActive(true);
	}
	
	private void Fire5()
	{
	fireFive.SetActive(true);
	}
	
	//Lighting
	
	private IEnumerator LightsOn()
	{	
		//Create bleach instance
		if ( m_bleachBypass == null)
			{
			   m_bleachBypass = new BleachBypass( m_sceneCamera, 0 );
			}
		
		m_bleachBypass.Activate();
		
		m_lightOn = true;
		LightingManager.Instance.ForceRoomLightingStart ( m_lightValue, m_lightFadeDuration );
		
		yield return StartCoroutine( Bleach( 0f, 0.25f, m_lightFadeDuration ) );
	}
	
	//Zero lights and bleach
	private void LightsOff()
	{
		LightingManager.Instance.ForceRoomLightingEnd ( m_lightFadeDuration );
		m_lightOn = false;
		
		StartCoroutine( Bleach( 0.25f, 0f, m_lightFadeDuration ) );
	}
	
	/// <summary>
	/// Lerps the bleach amount over duration seconds of game time. For example, going from 0 to
	/// 0.25 over 3 s gives 0.125 at 1.5 s elapsed. Lerp clamps t, so a last frame past duration
	/// still lands exactly on endValue. A zero duration sets endValue at once and avoids dividing
	/// by zero.
	/// </summary>
	private IEnumerator Bleach( float startValue, float endValue, float duration )
	{
		if ( duration == 0 )
			SetBleachAmount(endValue);
		else
		{
			float startTime = Time.time;
			float timeElapsed = 0.0f;
		
			while( timeElapsed < duration )
			{
				timeElapsed = ( Time.time - startTime );
			
				SetBleachAmount(Mathf.Lerp (startValue, endValue, timeElapsed / duration));
			
				yield return null;
			}
		}
	}
	
	private void SetBleachAmount(float value)
	{
		m_bleachBypass.Amount = value;
		m_bleachBypass.Update();	
	}
}
