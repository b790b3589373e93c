/*
 * Plays the king's wake-up and attack effects from two triggers. Awaken runs the seated red-eye
 * particles for one second. Attack turns those off, makes the king's image visible, blends a
 * slowed close-up clip into a slowed idle loop, and starts the standing red-eye particles.
 */
using System.Collections;
using WELRENIX.Save;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Sound;
using WELRENIX.Controls;
using WELRENIX.Utility;
using WELRENIX.Persistent;
using WELRENIX.Animation;
using UnityEngine;

public class KingAttacking : WelrenixAnimation
{
    public GameObject kingImage;
	
	public ParticleSystem redEye_1;
	public ParticleSystem redEye_2;
	public ParticleSystem sittingRedEye_1;
	public ParticleSystem sittingRedEye_2;

	#region Setup
    protected override void DoStart()
    {
        base.DoStart();
		
		AddFunction("awaken", Awaken);		
        AddFunction("attack", Attack);
    }

    public override void Stop()
    {
    }
    #endregion
	
	protected IEnumerator Awaken()
    {
		sittingRedEye_1.enableEmission = true;
		sittingRedEye_2.enableEmission = true;
		
		yield return new WaitForSeconds(1f);
		
		sittingRedEye_1.enableEmission = false;
		sittingRedEye_2.enableEmission = false;
	}
	
	protected IEnumerator Attack()
    {
		// Switched off here too because Attack may start while Awaken's one-second window is still
		// open.
		sittingRedEye_1.enableEmission = false;
		sittingRedEye_2.enableEmission = false;
		
		kingImage.renderer.enabled = true;
		
		animation["Idle"].speed = 0.25f;
		animation["CloseUp"].speed = 0.5f;
		animation.Play("CloseUp");
		// CrossFade follows Play at once, so the close-up does not run to its end. It starts
		// blending toward Idle right away over 1.5 s, with both clips slowed by the speeds set
		// above.
		animation.CrossFade("Idle", 1.5f);
		
		redEye_1.enableEmission = true;
		redEye_2.enableEmission = true;
		yield return null;
	}			
}
