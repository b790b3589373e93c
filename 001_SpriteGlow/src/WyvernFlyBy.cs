/*
 * Plays a wyvern fly-by. Awake doubles the speed of the Flying clip. The fly_by handler picks the
 * image texture from the bladed sun flag and restarts the fly-by object's default clip. 0.2 s
 * later it plays this object's own default clip.
 */
using System.Collections;
using UnityEngine;
using WELRENIX;
using WELRENIX.Animation;
using WELRENIX.Save;
using WELRENIX.GameData.Serializables;

public class WyvernFlyBy : WelrenixAnimation 
{
	public GameObject flyBy;
	public GameObject image;
	public UnityEngine.Texture withImage;
	public UnityEngine.Texture withoutImage;
	
	protected override void DoAwake() 
	{
		// Call default followed by the custom code
		base.DoAwake();
		
		flyBy.animation["Flying"].speed = 2.0f;
	}
	
	protected override void DoStart() 
	{
		base.DoStart();
		AddFunction("fly_by", new AnimationFunction(FlyBy));
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	protected IEnumerator FlyBy()
	{
		CheckBladedSunGlobal();
		Invoke("Fly", 0.2f);
		flyBy.animation.Stop();
		flyBy.animation.Play();
		yield return null;
	}
	
	
	private void CheckBladedSunGlobal()
	{
		GlobalState state = SaveSystem.Instance.GetGlobalState("bladed_sun_taken");
		if((state != null) && (state.Value == "yes"))
		{
			// renderer.material gives this renderer its own material instance, so this texture
			// swap does not reach other renderers.
			image.renderer.material.mainTexture = withoutImage;
		}
		else
		{
			image.renderer.material.mainTexture = withImage;
		}
	}
	
	void Fly()
	{
		animation.Play();
	}
}
