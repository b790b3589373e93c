/*
 * Plays a two-sided attack. DoStart hides the left and right images, slows the attack clips to
 * half speed, starts the two goblin clips half a second apart, then registers "attack" and
 * "attack_hd". AttackNormal fades in and moves the left side, then the right side a quarter second
 * later. HDAttacks reveals a chain of images and plays two moves on a fixed timeline.
 */
using System.Collections;
using WELRENIX.Animation;

using WELRENIX.Utility;
using UnityEngine;
    
public class Goblins_Room29 : WelrenixAnimation
{
	public GameObject leftImage;
	public GameObject rightImage;
	public GameObject leftGoblin;
	public GameObject rightGoblin;
	public GameObject attackLeftMove;
	public GameObject attackRightMove;
	
	/// <summary>
	/// The attackHD_n fields, with the underscore, are the objects whose renderers HDAttacks turns
	/// on. The attackHDn fields are only slowed in DoStart.
	/// </summary>
	public GameObject attackRightMove_HD;
	public GameObject attackLeftMove_HD;
	public GameObject attackHD_1;
	public GameObject attackHD_2;
	public GameObject attackHD_3;
	public GameObject attackHD_5;
	public GameObject attackHD_6;
	public GameObject attackHD1;
	public GameObject attackHD2;
	public GameObject attackHD3;
	public GameObject attackHD5;
	public GameObject attackHD6;
	
	private SkinnedMeshFader m_fader1;
	private SkinnedMeshFader m_fader2;

	protected override void DoAwake()
	{
		base.DoAwake();

		m_fader1 = leftImage.GetComponent<SkinnedMeshFader>();
		m_fader2 = rightImage.GetComponent<SkinnedMeshFader>();
	
	}
	
	
	
	protected override void DoStart()
	{
		base.DoStart();
		m_fader1.Alpha = 0.0f;
		m_fader2.Alpha = 0.0f;
		
		attackHD1.animation["GoblinAttacking"].speed = 0.5f;
		attackHD2.animation["GoblinAttacking"].speed = 0.5f;
		attackHD3.animation["Default Take"].speed = 0.5f;
		attackHD5.animation["Default Take"].speed = 0.5f;
		attackHD6.animation["Default Take"].speed = 0.5f;

		leftGoblin.animation["GoblinAttacking"].speed = 0.5f;
		rightGoblin.animation["GoblinAttacking"].speed = 0.5f;
		
		// Right starts now and DelayAnim starts left 0.5 s later through Invoke, so the two are
		// offset by half a second.
		rightGoblin.animation.Play("GoblinAttacking");
		Invoke("DelayAnim",0.5f);
		
		AddFunction("attack", new AnimationFunction(AttackNormal));
		AddFunction("attack_hd", new AnimationFunction(HDAttacks));
		
	}

	public override void Stop()
	{

	}
	
	private void DelayAnim()
	{
		leftGoblin.animation.Play("GoblinAttacking");
	}
	
	/// <summary>
	/// Timeline from the call: at 0 s HD_5; at 0.5 s HD_6; at 0.9 s HD_2 and the left HD move; at
	/// 1.1 s the right HD move and HD_1; at 1.2 s HD_3. Renderers are only switched on here, so
	/// they stay shown after it ends.
	/// </summary>
	protected IEnumerator HDAttacks()
	{
		attackHD_5.renderer.enabled = true;
		
		yield return new WaitForSeconds(0.5f);
	
		attackHD_6.renderer.enabled = true;
		
		yield return new WaitForSeconds(0.4f);
		
		attackHD_2.renderer.enabled = true;

		attackLeftMove_HD.animation.Play();
	
		yield return new WaitForSeconds(0.2f);
		
		attackRightMove_HD.animation.Play();	
		attackHD_1.renderer.enabled = true;
		
		yield return new WaitForSeconds(0.1f);
		attackHD_3.renderer.enabled = true;
	}
	
	protected IEnumerator AttackNormal()
	{
		m_fader1.FadeIn(0.5f);
		attackLeftMove.animation.Play();
		
		yield return new WaitForSeconds(0.25f);
		
		m_fader2.FadeIn(0.5f);
		attackRightMove.animation.Play();	
	}
}
