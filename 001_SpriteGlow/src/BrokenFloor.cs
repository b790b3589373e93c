using UnityEngine;
using System.Collections;
using WELRENIX.Animation;
using System.Collections.Generic;

public class BrokenFloor : WelrenixAnimation {
	
	public GameObject floorSmoke1;
	public GameObject floorSmoke2;
	public GameObject image;
	public FadingSprite m_fadingSprite;
	
	protected override void DoAwake ()
	{
		// Overwrites the inspector value with the FadingSprite found on image, which DoStart then
		// hides.
		base.DoAwake ();
	
		//Set reference: get the FadingSprite from image
		m_fadingSprite = image.GetComponent<FadingSprite>();
	}
	
	protected override void DoStart ()
	{
		base.DoStart();
		
		//set the reference as tranparent only. DON'T USE StartCoroutine - not ready to play !
		m_fadingSprite.Alpha = 0;
		//Add all your animation referneces against function name keys
		AddFunction("break", Break);
	}
	
	public override void Stop ()
	{
		//Can't stop - play through sequenced action
	}
	
	//Use member co-routines for animation
	protected IEnumerator Break()
	{
		floorSmoke1.particleEmitter.emit = true;
		floorSmoke2.particleEmitter.emit = true;
		//State 0 is full transparent
		m_fadingSprite.FadeIn ( 1.0f, 1.0f );
		// Smoke runs for 2 s alongside the fade, and Invoke lets the trigger return after one
		// frame instead of waiting.
		Invoke("StopBreaking",2.0f);
		yield return null;
	}
	
	private void StopBreaking()
	{
		floorSmoke1.particleEmitter.emit = false;
		floorSmoke2.particleEmitter.emit = false;
	}
}
