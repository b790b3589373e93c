/*
 * Posts a timed request to show the "yorick" UI object for 4 seconds and plays the default talk
 * clip; the handler finishes after one frame.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Animation;
using WELRENIX.GUI;

public class YorickTalkShort : WelrenixAnimation 
{
	protected override void DoStart()
	{
		base.DoStart();
		
		AddFunction("YorickTalkShort", new WelrenixAnimation.AnimationFunction(Talk));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
		
	}
	
	protected IEnumerator Talk()
	{
		GuiManager.Instance.Post<string, float>(GuiMessages.ForceShowUIObjectTimed, "yorick", 4.0f);
		
		animation.Play();
		
		yield return null;
	}
}
