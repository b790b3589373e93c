/*
 * Drives a door-opening sequence and, from a saved global flag, puts the door in its opened pose
 * at start. DoStart reads "skull_door_open", poses the door when the value is "yes", and always
 * registers Open under "open". Open plays the default clip and hands off from dust to falling
 * rocks over 5.5 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.GameData.Serializables;
using WELRENIX.GameData.NewItems;
using WELRENIX.CharPowers;
using WELRENIX.Animation;
using WELRENIX.Save;

public class SkullDoor : WELRENIX.Animation.WelrenixAnimation 
{
	public ParticleSystem rocks_1;
	public ParticleSystem rocks_2;
	public ParticleSystem rocks_3;
	
	public ParticleSystem dust_1;
	public ParticleSystem dust_2;
	
    protected override void DoStart()
    {
        GlobalState skullDoorState = SaveSystem.Instance.GetGlobalState("skull_door_open");
        if (skullDoorState != null && skullDoorState.Value == "yes")
        {
            // Sampling the clip once at 6 seconds with full weight and then disabling it leaves
            // the door frozen at that frame without the clip playing.
            AnimationState skullDoorAnim = animation["SkullDoor"];
            skullDoorAnim.enabled = true;
            skullDoorAnim.weight = 1;
            skullDoorAnim.time = 6.0f;
            animation.Sample();
            skullDoorAnim.enabled = false;
        }
        AddFunction("open", new AnimationFunction(Open));
    }
	
	public override void Stop()
	{
	}

	protected IEnumerator Open()
	{

		dust_1.enableEmission = true;
		dust_2.enableEmission = true;

		animation.Play();
		
			yield return new WaitForSeconds(1.0f);

		rocks_1.enableEmission = true;
		rocks_2.enableEmission = true;
		rocks_3.enableEmission = true;
		
		dust_1.enableEmission = false;
		dust_2.enableEmission = false;
		
			yield return new WaitForSeconds(4.5f);
		
		rocks_1.enableEmission = false;
		rocks_2.enableEmission = false;
		rocks_3.enableEmission = false;

	}

}
