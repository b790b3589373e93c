/*
 * Swaps a wolf figure between skinned-mesh variants by fading their alpha. Awake caches the fader
 * on each of the normal, poised and attack objects. Start hides the attack variant and registers
 * three named handlers. The attack handler fades poised out while fading attack in over half a
 * second, and starts the attack and movement clips on their own objects.
 */
using System.Collections;

using UnityEngine;

using WELRENIX;
using WELRENIX.Utility;
using WELRENIX.Animation;
using WELRENIX.ItemSystem;

public class WolfLady : WelrenixAnimation 
{
	// Instance id for the item after transformation as passed in designer
	public string ItemInstanceID; 
	public GameObject poised;
	public GameObject attack;
	public GameObject normal;
	public GameObject attackAnim;
	public GameObject attackMove;
	
	// Private 
	private SkinnedMeshFader m_fader;
	private SkinnedMeshFader m_fader_2;
	private SkinnedMeshFader m_fader_3;
	
	
	protected override void DoAwake()
	{
		// Call default followed by the custom code 
		base.DoAwake();
		
		// Awake runs before Start, so these faders are cached before DoStart writes Alpha. An
		// object without a SkinnedMeshFader yields null here, and the later calls on it throw.
		m_fader = normal.GetComponent<SkinnedMeshFader>();
		m_fader_2 = poised.GetComponent<SkinnedMeshFader>();
		m_fader_3 = attack.GetComponent<SkinnedMeshFader>();
	}
	
	protected override void DoStart() 
	{
		base.DoStart();
		m_fader_3.Alpha = 0;
		AddFunction("transform", new AnimationFunction(OptimusPrime));
		AddFunction("attack", new AnimationFunction(Attack));
		AddFunction("dead", new AnimationFunction(Dead));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	protected IEnumerator OptimusPrime()
	{
		yield return null;
	}
	
	protected IEnumerator Attack()
	{
		m_fader_2.FadeOut(0.5f);
		m_fader_3.FadeIn(0.5f);
		
		attackAnim.animation.Play("WolfAttack");
		attackMove.animation.Play("WolfAttackMovement");
		
		yield return null;
	}
	
	protected IEnumerator Dead()
	{
		yield return null;
	}
}
