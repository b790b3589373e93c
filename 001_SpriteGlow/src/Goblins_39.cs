/*
 * Animates a setup with one body image per pose but two weapon sets, two attack images and two
 * attack moves. DoAwake caches eight faders, and DoStart zeroes them, shows the set matching the
 * saved item's StateID and registers six coroutines. Attack fades out the idle and dazed images
 * and brings in the two attack images a quarter second apart. Idle and Dazed fade between the idle
 * set and the dazed set and switch both particle emitters. Dead and the Unconscious paths work
 * through renderer flags instead of faders, and GotHit hides the hit images after one second.
 */
using System.Collections;
using WELRENIX.Animation;

using WELRENIX.GameData.Serializables;
using WELRENIX.Utility;
using WELRENIX.Main;
using UnityEngine;
    
public class Goblins_39 : WelrenixAnimation
{
    public string ItemInstanceID;
	public GameObject idleImage;
	public GameObject attackImage_1;
	public GameObject attackImage_2;
	public GameObject dazedImage;
	public GameObject hitImage;
	public GameObject idleWeaponImage;
	public GameObject dazedWeaponImage;
	public GameObject hitWeaponImage;
	public GameObject idleWeaponImage2;
	public GameObject dazedWeaponImage2;
	public GameObject hitWeaponImage2;
	public GameObject attackMove_1;
	public GameObject attackMove_2;
	
	public Texture dazed;
	public Texture idle;
	
	public GameObject was_Hit;
	public GameObject dazedFX;
	public GameObject dazedFX_2;
	
	/// <summary>
	/// The fader numbering does not follow declaration order. Faders 7 and 8 are the two attack
	/// images, 1 is idle and 2 is dazed. Faders 3 and 4 are the idle weapons, and 5 and 6 the dazed
	/// weapons.
	/// </summary>
	private SkinnedMeshFader m_fader7;
	private SkinnedMeshFader m_fader8;
	private SkinnedMeshFader m_fader1;
	private SkinnedMeshFader m_fader2;
	private MeshFader m_fader3;
	private MeshFader m_fader4;
	private MeshFader m_fader5;
	private MeshFader m_fader6;


	protected override void DoAwake()
	{
		base.DoAwake();

		m_fader7 = attackImage_1.GetComponent<SkinnedMeshFader>();
		m_fader8 = attackImage_2.GetComponent<SkinnedMeshFader>();
		m_fader1 = idleImage.GetComponent<SkinnedMeshFader>();
		m_fader2 = dazedImage.GetComponent<SkinnedMeshFader>();
		m_fader3 = idleWeaponImage.GetComponent<MeshFader>();
		m_fader4 = idleWeaponImage2.GetComponent<MeshFader>();
		m_fader5 = dazedWeaponImage.GetComponent<MeshFader>();
		m_fader6= dazedWeaponImage2.GetComponent<MeshFader>();
	
	}
	
	
	
	protected override void DoStart()
	{
		base.DoStart();
		m_fader7.Alpha = 0.0f;
		m_fader8.Alpha = 0.0f;
		m_fader1.Alpha = 0.0f;
		m_fader2.Alpha = 0.0f;
		m_fader3.Alpha = 0.0f;
		m_fader4.Alpha = 0.0f;
		m_fader5.Alpha = 0.0f;
		m_fader6.Alpha = 0.0f;
		
		
		// With no instance, all eight faders stay transparent. "alive" shows the idle body and
		// both idle weapons, and "dazed" shows the dazed body. Both dazed weapons reach alpha 1
		// whenever the instance exists. So "alive" ends with five images visible: faders 1, 3, 4,
		// 5 and 6.
		ItemInstance t_itemInstance = ItemManager.Instance.GetInstanceData(ItemInstanceID);
		
		if(t_itemInstance != null)
		{
			if(t_itemInstance.StateID == "alive")
			{
				m_fader1.Alpha = 1.0f;
			}
			
			if(t_itemInstance.StateID  == "alive")
			{
				m_fader3.Alpha = 1.0f;
			}
			
			if(t_itemInstance.StateID  == "alive")
			{
				m_fader4.Alpha = 1.0f;
			}
			else if(t_itemInstance.StateID  == "dazed")
			{
				m_fader2.Alpha = 1.0f;
			}
			
			m_fader5.Alpha = 1.0f;
			m_fader6.Alpha = 1.0f;
		}
		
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

	/// <summary>
	/// GotHit plays was_Hit's default clip with the hit image shown. After one second it hides the
	/// hit body and both hit weapons.
	/// </summary>
	protected IEnumerator GotHit()
	{
		hitImage.renderer.enabled = true;
		
		was_Hit.animation.Play();

		yield return new WaitForSeconds(1.0f);
		
		hitImage.renderer.enabled = false;
		
		hitWeaponImage.renderer.enabled = false;
		hitWeaponImage2.renderer.enabled = false;
	}
	
	/// <summary>
	/// The six idle and dazed faders fade out together while only the first attack image fades in;
	/// the second follows after the wait below.
	/// </summary>
	protected IEnumerator Attack()
	{
		m_fader1.FadeOut(0.5f);
		m_fader2.FadeOut(0.5f);
		m_fader3.FadeOut(0.5f);
		m_fader4.FadeOut(0.5f);
		m_fader5.FadeOut(0.5f);
		m_fader6.FadeOut(0.5f);
		m_fader7.FadeIn(0.5f);
		
		
		attackMove_1.animation.Play();
		
		hitImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
		hitWeaponImage2.renderer.enabled = false;
		dazedFX.particleEmitter.emit = false; 
		dazedFX_2.particleEmitter.emit = false; 
		
		// The 0.25 s gap staggers the second attack move and image behind the first.
		yield return new WaitForSeconds(0.25f);
		
		attackMove_2.animation.Play();
		
		m_fader8.FadeIn(0.5f);
	
	}

	protected IEnumerator Idle()
	{
		// Idle and Dazed mirror each other: each fades in three faders and fades out the other
		// three, so calling one after the other swaps the whole set.
		m_fader1.FadeIn(0.5f);
		m_fader3.FadeIn(0.5f);
		m_fader4.FadeIn(0.5f);
		m_fader2.FadeOut(0.5f);
		m_fader5.FadeOut(0.5f);
		m_fader6.FadeOut(0.5f);
		
		hitWeaponImage.renderer.enabled = false;
		hitWeaponImage2.renderer.enabled = false;
		
		idleImage.renderer.material.mainTexture = idle;
		dazedFX.particleEmitter.emit = false; 
		dazedFX_2.particleEmitter.emit = false; 
		
		yield return null;
		
	}

	protected IEnumerator Dazed()
	{
		m_fader2.FadeIn(0.5f);
		m_fader5.FadeIn(0.5f);
		m_fader6.FadeIn(0.5f);
		m_fader1.FadeOut(0.5f);
		m_fader3.FadeOut(0.5f);
		m_fader4.FadeOut(0.5f);
		
		hitWeaponImage.renderer.enabled = false;
		hitWeaponImage2.renderer.enabled = false;
		
		dazedImage.renderer.material.mainTexture = dazed;
		dazedFX.particleEmitter.emit = true; 
		dazedFX_2.particleEmitter.emit = true; 
		

		yield return null;
		
	}

	/// <summary>
	/// Dead turns renderers off instead of fading them, so the change is instant. The hit body
	/// image and both attack images are not touched.
	/// </summary>
	protected IEnumerator Dead()
	{
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
		
		idleWeaponImage2.renderer.enabled = false;
		dazedWeaponImage2.renderer.enabled = false;
		hitWeaponImage2.renderer.enabled = false;
		
		dazedFX.particleEmitter.emit = false; 
		dazedFX_2.particleEmitter.emit = false; 
		
		yield return null;
	}

	protected IEnumerator Unconscious()
	{
		hitImage.renderer.material.mainTexture = idle;
		hitImage.renderer.enabled = true;
		
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		idleWeaponImage2.renderer.enabled = false;
		dazedWeaponImage2.renderer.enabled = false;
		
		hitWeaponImage.renderer.enabled = true;
		hitWeaponImage2.renderer.enabled = true;
		
		dazedFX.particleEmitter.emit = false; 
		dazedFX_2.particleEmitter.emit = false; 
		
		// GotHit is not awaited: this coroutine returns after a frame, while GotHit hides the hit
		// image and both hit weapons one second later.
		StartCoroutine(GotHit());
		
		yield return null;
	}
	
	protected IEnumerator UnconsciousDazed()
	{
		hitImage.renderer.material.mainTexture = dazed;
		hitImage.renderer.enabled = true;
		
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		idleWeaponImage2.renderer.enabled = false;
		dazedWeaponImage2.renderer.enabled = false;
		
		hitWeaponImage.renderer.enabled = true;
		hitWeaponImage2.renderer.enabled = true;
		
		dazedFX.particleEmitter.emit = false; 
		dazedFX_2.particleEmitter.emit = false; 
		
		StartCoroutine(GotHit());
		
		yield return null;
	}
}
