/*
 * Plays a talking clip on demand; the stop handler halts it and deactivates the talk effects
 * object.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Animation;

public class YorickTalkGround : WelrenixAnimation 
{
	public GameObject m_talkEffects;
	
	protected override void DoStart()
	{
		base.DoStart();
		
		AddFunction("YorickTalkGround", new WelrenixAnimation.AnimationFunction(Talk));
		AddFunction("YorickTalkGroundStop", new WelrenixAnimation.AnimationFunction(TalkStop));
	}

	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
		
	}

	protected IEnumerator Talk()
	{
		animation.Play();

		yield return null;
	}
	
	protected IEnumerator TalkStop()
	{
		animation.Stop();
		// Nothing here reactivates the effects, so after a stop they stay hidden unless other code
		// turns them back on.
		m_talkEffects.SetActive(false);
		yield return null;
	}
}
