/*
 * Runs a goblin's visual states and seeds the starting look from saved item data. DoStart zeroes
 * all five faders, looks up the ItemInstance for ItemInstanceID, raises alpha on the images
 * matching its StateID, then registers the coroutines. Attack, Idle and Dazed cross-fade between
 * image sets, and Dead hides the posed images. The two Unconscious variants show the hit pair with
 * a chosen texture and start GotHit, which hides that pair again after one second. Idle and Dazed
 * switch back on the renderer they fade in, since Dead and the Unconscious paths turn renderers
 * off.
 */
using System.Collections;
using WELRENIX.Animation;
using WELRENIX.GameData.Serializables;
using WELRENIX.Utility;
using WELRENIX.Main;
using UnityEngine;
    
public class Goblin56 : WelrenixAnimation
{
    public string ItemInstanceID;
	public GameObject idleImage;
	public GameObject attackImage;
	public GameObject dazedImage;
	public GameObject idleWeaponImage;
	public GameObject dazedWeaponImage;
	public GameObject hitImage;
	public GameObject hitWeaponImage;
	public GameObject attackMove;
	
	public Texture dazed;
	public Texture idle;
	
	/// <summary>
	/// This fader order differs from Goblin1: m_fader is attack, m_fader2 idle, m_fader3 dazed,
	/// m_fader4 idle weapon and m_fader5 dazed weapon.
	/// </summary>
	private SkinnedMeshFader m_fader;
	private SkinnedMeshFader m_fader2;
	private SkinnedMeshFader m_fader3;
	private MeshFader m_fader4;
	private MeshFader m_fader5;
	
	public GameObject was_Hit;
	public GameObject dazedFX;

	protected override void DoAwake()
	{
		base.DoAwake();
		
		m_fader =  attackImage.GetComponent<SkinnedMeshFader>();
		m_fader2 =  idleImage.GetComponent<SkinnedMeshFader>();
		m_fader3 =  dazedImage.GetComponent<SkinnedMeshFader>();
		m_fader4 =  idleWeaponImage.GetComponent<MeshFader>();
		m_fader5 =  dazedWeaponImage.GetComponent<MeshFader>();
	
	}

	
	protected override void DoStart()
	{
		m_fader.Alpha = 0.0f;
		m_fader2.Alpha = 0.0f;
		m_fader3.Alpha = 0.0f;
		m_fader4.Alpha = 0.0f;
		m_fader5.Alpha = 0.0f;
		
		
		// If no instance is found, every image stays at zero alpha. For StateID "alive" the idle
		// image, idle weapon and dazed weapon reach 1. For "dazed" the dazed image and dazed
		// weapon reach 1. For any other state only the dazed weapon does, because it is set
		// whenever an instance exists.
		ItemInstance t_itemInstance = ItemManager.Instance.GetInstanceData(ItemInstanceID);
		
		if(t_itemInstance != null)
		{
			if(t_itemInstance.StateID == "alive")
			{
				m_fader2.Alpha = 1.0f;
			}
			
			if(t_itemInstance.StateID  == "alive")
			{
				m_fader4.Alpha = 1.0f;
			}
			else if(t_itemInstance.StateID  == "dazed")
			{
				m_fader3.Alpha = 1.0f;
			}
			
			m_fader5.Alpha = 1.0f;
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

	protected IEnumerator GotHit()
	{
		// Callers have already enabled the hit image. After one second, both hit images are hidden
		// again.
		hitImage.renderer.enabled = true;
		
		was_Hit.animation.Play();

		yield return new WaitForSeconds(1.0f);
		
		hitImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
	}
	
	protected IEnumerator Attack()
	{
		m_fader.FadeIn(0.5f);
		m_fader2.FadeOut(0.5f);
		m_fader3.FadeOut(0.5f);
		m_fader4.FadeOut(0.5f);
		m_fader5.FadeOut(0.5f);
		
		attackMove.animation.Play();
		
		hitImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
		dazedFX.particleEmitter.emit = false; 
		yield return null;
	}

	protected IEnumerator Idle()
	{
		// Dead and the Unconscious paths disable this renderer, so it is switched back on before
		// its fader brings it in.
		idleImage.renderer.enabled = true;
		m_fader2.FadeIn(0.5f);
		m_fader4.FadeIn(0.5f);
		m_fader3.FadeOut(0.5f);
		m_fader5.FadeOut(0.5f);
		
		hitWeaponImage.renderer.enabled = false;
		
		idleImage.renderer.material.mainTexture = idle;
		dazedFX.particleEmitter.emit = false; 
		yield return null;
	}

	protected IEnumerator Dazed()
	{
		m_fader2.FadeOut(0.5f);
		m_fader3.FadeIn(0.5f);
		m_fader4.FadeOut(0.5f);
		m_fader5.FadeIn(0.5f);
		
		// Same reason as in Idle: the dazed renderer may have been turned off by Dead or an
		// Unconscious path.
		dazedImage.renderer.enabled = true;
		
		hitWeaponImage.renderer.enabled = false;
		
		dazedImage.renderer.material.mainTexture = dazed;
		dazedFX.particleEmitter.emit = true; 
		
		yield return null;
	}

	protected IEnumerator Dead()
	{
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		attackImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = false;
		
		dazedFX.particleEmitter.emit = false; 
		
		yield return null;
	}

	protected IEnumerator Unconscious()
	{
		hitImage.renderer.material.mainTexture = idle;
		hitImage.renderer.enabled = true;
		
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		attackImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = true;
		
		dazedFX.particleEmitter.emit = false; 
		
		// GotHit is started but not awaited, so this coroutine ends after one frame while GotHit
		// keeps running for its full second.
		StartCoroutine(GotHit());
		
		yield return null;
	}
	
	protected IEnumerator UnconsciousDazed()
	{
		hitImage.renderer.material.mainTexture = dazed;
		hitImage.renderer.enabled = true;
		
		idleImage.renderer.enabled = false;
		dazedImage.renderer.enabled = false;
		attackImage.renderer.enabled = false;
		
		idleWeaponImage.renderer.enabled = false;
		dazedWeaponImage.renderer.enabled = false;
		hitWeaponImage.renderer.enabled = true;
		
		dazedFX.particleEmitter.emit = false; 
		
		StartCoroutine(GotHit());
		
		yield return null;
	}
}
