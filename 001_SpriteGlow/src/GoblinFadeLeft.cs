/*
 * Fades a single sprite on the same object, which starts transparent. "dead" snaps it opaque,
 * plays parentGoblin's default clip and fades it out. "fade_in_and_out" holds it visible after
 * fading in, then fades it out slowly.
 */
using System.Collections;
using WELRENIX.Animation;

using WELRENIX.Utility;
using UnityEngine;
    
public class GoblinFadeLeft : WelrenixAnimation
{
    public FadingSprite m_fadingSprite;
    public GameObject parentGoblin;
	protected override void DoAwake()
	{
		base.DoAwake();
		
		// This replaces any inspector-assigned value with the FadingSprite on this object.
		m_fadingSprite = GetComponent<FadingSprite>();
	}

	
	protected override void DoStart()
	{
		base.DoStart();
		
		m_fadingSprite.Alpha = 0.0f;
		
		AddFunction("dead", new AnimationFunction(Dead));
		AddFunction("fade_in", new AnimationFunction(FadeIn));
		AddFunction("fade_in_and_out", new AnimationFunction(FadeInAndOut));
		
	}

	public override void Stop()
	{

	}

	protected IEnumerator Dead()
	{
		m_fadingSprite.Alpha = 1.0f;
		parentGoblin.animation.Play();
		m_fadingSprite.FadeOut(0.8f);
		yield return null;
	}

	protected IEnumerator FadeIn()
	{
		m_fadingSprite.FadeIn(0.5f);
		yield return null;
	}
	
	protected IEnumerator FadeInAndOut()
	{
		m_fadingSprite.FadeIn(0.5f);
		// The wait starts as soon as FadeIn is called, since its result is not awaited.
		yield return new WaitForSeconds(2.5f);
		m_fadingSprite.FadeOut(5.0f);
	}
}
