/*
 * Swaps three goblin pictures to new textures or hides them, with one coroutine per goblin and
 * action, each registered under its own string key in DoStart. Every coroutine does its work at
 * once, then yields null once and ends on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SittinGoblins : WELRENIX.Animation.WelrenixAnimation 
{	

	public GameObject goblinImage_1;
	public GameObject goblinImage_2;
	public GameObject goblinImage_3;
	
	public Texture goblin_1;
	public Texture goblin_2;
	public Texture goblin_3;
	public Texture goblin_1_Oblivious;
	public Texture goblin_2_Oblivious;
	public Texture goblin_3_Oblivious;
	
	protected override void DoStart() 
	{
		base.DoStart();
		
		AddFunction("goblin_1_Looks", new AnimationFunction(LookUp1));
		AddFunction("goblin_2_Looks", new AnimationFunction(LookUp2));
		AddFunction("goblin_3_Looks", new AnimationFunction(LookUp3));

		AddFunction("goblin_1_disappear", new AnimationFunction(Disappear1));
		AddFunction("goblin_2_disappear", new AnimationFunction(Disappear2));
		AddFunction("goblin_3_disappear", new AnimationFunction(Disappear3));
	}
	
	public override void Stop()
	{
	}
	
	// ------------------------------------------------------------------------
	protected IEnumerator LookUp1()
	{
		// sharedMaterials gives the renderer's shared materials rather than per-object copies, so
		// the texture change also appears on any other renderer that uses the same material.
		foreach (Material mat in goblinImage_1.renderer.sharedMaterials)
		{
			mat.mainTexture = goblin_1;
			
		}

		yield return null;
	}
	
	protected IEnumerator LookUp2()
	{
		foreach (Material mat in goblinImage_2.renderer.sharedMaterials)
		{
			mat.mainTexture = goblin_2;
			
		}

		yield return null;
	}
	
	protected IEnumerator LookUp3()
	{
		foreach (Material mat in goblinImage_3.renderer.sharedMaterials)
		{
			mat.mainTexture = goblin_3;
			
		}
		
		yield return null;
	}
	
	protected IEnumerator Disappear1()
	{
		// Only the renderer is switched off; the GameObject stays active, so its other components
		// keep running.
		goblinImage_1.renderer.enabled = false;
		
		yield return null;
	}
	
	protected IEnumerator Disappear2()
	{
		goblinImage_2.renderer.enabled = false;
		
		yield return null;
	}
	
	protected IEnumerator Disappear3()
	{
		goblinImage_3.renderer.enabled = false;
		
		yield return null;
	}

}
