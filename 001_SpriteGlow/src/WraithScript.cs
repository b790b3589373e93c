/*
 * Controls a wraith built from child skinned meshes. Awake collects every fader below this object,
 * and Start hides them all. The handlers then fade the meshes in with smoke, make them flicker
 * when attacked, or burn them away. The green variant tints five fire systems before running the
 * ordinary burn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using WELRENIX.Animation;
using WELRENIX.Utility;

public class WraithScript : WelrenixAnimation 
{
	public ParticleSystem smoke;
	public ParticleSystem fire_1;
	public ParticleSystem fire_2;
	public ParticleSystem fire_3;
	public ParticleSystem fire_4;
	public ParticleSystem fire_5;
	
	List<SkinnedMeshRenderer> m_renders = new List<SkinnedMeshRenderer>();
	List<SkinnedMeshFader> m_faders = new List<SkinnedMeshFader>();
	
	protected override void DoAwake() 
	{
		// Call default followed by the custom code
		base.DoAwake();
		
		m_renders = GetComponentsInChildren<SkinnedMeshRenderer>().ToList();
		m_faders = GetComponentsInChildren<SkinnedMeshFader>().ToList();
	}
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		// Alpha 0 keeps the wraith unseen until "appear" runs. A fader added to the hierarchy
		// after Awake is not in this list and stays visible.
		m_faders.ForEach(f => { f.Alpha = 0; });
		
		AddFunction("appear", new AnimationFunction(Appear));
		AddFunction("attacked", new AnimationFunction(ComeBack));
		AddFunction("destroyed", new AnimationFunction(Burn));
		AddFunction("destroyed_green", new AnimationFunction(BurnGreen));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	protected IEnumerator Appear()
	{
		smoke.enableEmission = true;
		m_faders.ForEach(f => { f.FadeIn(1); });
		
		yield return null;
	}
	
	private IEnumerator ComeBack()
	{
		// Fades toward 0.5 over half a second, but the fade back to 1 starts after only 0.25 s,
		// while the first fade is still under way.
		m_faders.ForEach(f => { f.Fade(f.Alpha, 0.5f, 0.5f); });
		
		yield return new WaitForSeconds(0.25f);
		
		m_faders.ForEach(f => { f.Fade(f.Alpha, 1f, 0.5f); });
	}
	
	/// <summary>
	/// Burn the wraith
	/// </summary>
	protected IEnumerator Burn()
	{
		smoke.enableEmission = false;
		fire_1.Play(true);
		yield return new WaitForSeconds(1.5f);
		m_faders.ForEach(f => { f.FadeOut(0.7f); });
		
		yield return new WaitForSeconds(0.5f);
	}
	
	/// <summary>
	/// Burn the green wraith
	/// </summary>
	protected IEnumerator BurnGreen()
	{
		MakeItGreen(fire_1);
		MakeItGreen(fire_2);
		MakeItGreen(fire_3);
		MakeItGreen(fire_4);
		MakeItGreen(fire_5);
		
		// Waiting on StartCoroutine makes this handler end only when Burn does, about 2 s later
		// (1.5 s plus 0.5 s).
		yield return StartCoroutine(Burn());
	}
	
	private void MakeItGreen(ParticleSystem system)
	{
		// Clearing only the red channel keeps green and blue; for example, a start colour of (1,
		// 0.5, 0) becomes (0, 0.5, 0).
		Color color = system.startColor;
		color.r = 0;
		system.startColor = color;
	}
}
