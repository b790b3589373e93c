using UnityEngine;
using System.Collections;
using WELRENIX.Utility;
using WELRENIX.Animation;
using System.Collections.Generic;

/// <summary>
/// Four banshee images, each faded in and out by its own trigger while its mesh and armature
/// animations play.
/// </summary>
public class Banshee : WelrenixAnimation {
	
	public GameObject image_1;
	public GameObject	image_2;
	public GameObject		image_3;
	public GameObject			image_4;
	public GameObject banshee_1;
	public GameObject banshee_2;
	public GameObject banshee_3;
	public GameObject banshee_4;
	public GameObject bansheeArmature_1;
	public GameObject bansheeArmature_2;
	public GameObject bansheeArmature_3;
	public GameObject bansheeArmature_4;
	public SkinnedMeshFader m_skinnedMeshFader_1;
	public SkinnedMeshFader m_skinnedMeshFader_2;
	public SkinnedMeshFader m_skinnedMeshFader_3;
	public SkinnedMeshFader m_skinnedMeshFader_4;
	
	/// <summary>
	/// The inspector fields are overwritten here with each image's own SkinnedMeshFader; if an
	/// image has none, GetComponent gives null and DoStart fails on Alpha.
	/// </summary>
	protected override void DoAwake ()
	{
		base.DoAwake ();
	
		//Set reference: get the SkinnedMeshFader from each image
		m_skinnedMeshFader_1 = image_1.GetComponent<SkinnedMeshFader>();
		m_skinnedMeshFader_2 = image_2.GetComponent<SkinnedMeshFader>();
		m_skinnedMeshFader_3 = image_3.GetComponent<SkinnedMeshFader>();
		m_skinnedMeshFader_4 = image_4.GetComponent<SkinnedMeshFader>();
	}
	
	protected override void DoStart ()
	{
		// Runs after DoAwake has set the faders, so all four can be hidden before any trigger
		// fires.
		base.DoStart();
		
		//set the reference as tranparent only. DON'T USE StartCoroutine - not ready to play !
		m_skinnedMeshFader_1.Alpha = 0;
		m_skinnedMeshFader_2.Alpha = 0;
		m_skinnedMeshFader_3.Alpha = 0;
		m_skinnedMeshFader_4.Alpha = 0;

		AddFunction("banshee_appears_1", BansheeFade_1);
		AddFunction("banshee_appears_2", BansheeFade_2);
		AddFunction("banshee_appears_3", BansheeFade_3);
		AddFunction("banshee_appears_4", BansheeFade_4);
	}
	
	public override void Stop ()
	{
		//Can't stop, sequenced action
	}
	
	private IEnumerator BansheeFade_1 ()
	{
		// Speed is set on every trigger before Play, and the clip name must match a clip on
		// banshee_1.
		banshee_1.animation["Banshee_1"].speed = 1.5f;
		bansheeArmature_1.animation.Play();
		banshee_1.animation.Play();
		//State 0 is full transparent
		m_skinnedMeshFader_1.FadeIn ( 0.3f );
		// Fades in over 0.3 s, holds until 1 s after the trigger, then fades out over 1 s: about 2
		// s in all.
		yield return new WaitForSeconds ( 1.0f );
		//State 1 is full opaque
		m_skinnedMeshFader_1.FadeOut ( 1.0f );
	}
	
	private IEnumerator BansheeFade_2 ()
	{
	   banshee_2.animation["Banshee_2"].speed = 1.5f;
	   bansheeArmature_2.animation.Play();
	   banshee_2.animation.Play();
	  //State 0 is full transparent
	  m_skinnedMeshFader_2.FadeIn ( 0.3f );
	  yield return new WaitForSeconds ( 1.0f );
	  //State 1 is full opaque
	  m_skinnedMeshFader_2.FadeOut ( 1.0f );
	}
	
	private IEnumerator BansheeFade_3 ()
	{
	  // Banshees 3 and 4 play at 1.25 rather than the 1.5 used by 1 and 2.
	  banshee_3.animation["Banshee_3"].speed = 1.25f;
	  bansheeArmature_3.animation.Play();
	  banshee_3.animation.Play();
	  //State 0 is full transparent
	  m_skinnedMeshFader_3.FadeIn ( 0.3f );
	  yield return new WaitForSeconds ( 1.0f );
	  //State 1 is full opaque
	  m_skinnedMeshFader_3.FadeOut ( 1.0f );
	}
	
	private IEnumerator BansheeFade_4 ()
	{
	  banshee_4.animation["Banshee_4"].speed = 1.25f;
	  bansheeArmature_4.animation.Play();
	  banshee_4.animation.Play();
	  //State 0 is full transparent
	  m_skinnedMeshFader_4.FadeIn ( 0.3f );
	  yield return new WaitForSeconds ( 1.0f );
	  //State 1 is full opaque
	  m_skinnedMeshFader_4.FadeOut ( 1.0f );
	}
}
