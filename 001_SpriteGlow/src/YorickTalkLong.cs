/*
 * Asks the GUI manager to force-show the "yorick" UI object for 7 seconds, then plays this
 * object's default clip.
 */
using UnityEngine;
using System.Collections;
using WELRENIX.Animation;
using WELRENIX.GUI;

public class YorickTalkLong : WelrenixAnimation 
{
	protected override void DoStart()
	{
		base.DoStart();
		
		AddFunction("YorickTalkLong", new AnimationFunction(Talk));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
		
	}
	
	protected IEnumerator Talk()
	{
		GuiManager.Instance.Post<string, float>(GuiMessages.ForceShowUIObjectTimed, "yorick", 7.0f);
		
		animation.Play();
		
		yield return null;
	}
}
