/*
 * Raises and lowers a grate, with its chains and gears, on named legacy clips, and drops rock
 * particles during each move. Open plays every clip forward on upGate. Close jumps each clip to
 * its end and plays it at speed -1, with the gate on downGate. Both turn rock emission on and
 * schedule StopFall five seconds later, which turns emission off and halts the four gears.
 */
using System.Collections;
using WELRENIX.Animation;

using WELRENIX.Utility;
using UnityEngine;
    
public class GrateAnim : WelrenixAnimation
{
	public ParticleSystem rockFall;
	public GameObject gear_1;
	public GameObject gear_2;
	public GameObject gear_3;
	public GameObject gear_4;
	public GameObject chain_1;
	public GameObject chain_2;
	public GameObject chain_3;
	public GameObject chain_4;
	public GameObject upGate;
	public GameObject downGate;

	protected override void DoStart()
	{
		base.DoStart();
		
		AddFunction("open", new AnimationFunction(Open));
		AddFunction("close", new AnimationFunction(Close));
		
	}
	public override void Stop()
	{

	}
	
	protected IEnumerator Open()
	{
		upGate.animation["Grate"].speed = 1.0f;
		upGate.animation.Play("Grate");
		
		// Close leaves the chain and gear states at speed -1, so resetting them to 1 keeps Open
		// running forward after a close.
		chain_1.animation["Chain_1_room20"].speed = 1.0f;
		chain_2.animation["Chain_2_room20"].speed = 1.0f;
		chain_3.animation["Chain_3_room20"].speed = 1.0f;
		chain_4.animation["Chain_4_room20"].speed = 1.0f;
		chain_1.animation.Play("Chain_1_room20");
		chain_2.animation.Play("Chain_2_room20");
		chain_3.animation.Play("Chain_3_room20");
		chain_4.animation.Play("Chain_4_room20");
		
		gear_1.animation["Grate_gear_1"].speed = 1.0f;
		gear_2.animation["Grate_gear_2"].speed = 1.0f;
		gear_3.animation["Grate_gear_3"].speed = 1.0f;
		gear_4.animation["Grate_gear_4"].speed = 1.0f;
		gear_1.animation.Play("Grate_gear_1");
		gear_2.animation.Play("Grate_gear_2");
		gear_3.animation.Play("Grate_gear_3");
		gear_4.animation.Play("Grate_gear_4");
		
		rockFall.enableEmission = true;
		// Open and Close share one StopFall timer by name, so whichever ran last decides when
		// rocks and gears stop.
		CancelInvoke("StopFall");
		Invoke("StopFall",5.0f);
		
		yield return null;
	}

	protected IEnumerator Close()
	{
		
	
		// Starting at time = length with speed -1 runs each clip from its last frame back to its
		// first, the reverse of Open. For example, a 2 s clip starts at 2.0 and reaches 0 after 2
		// s.
		chain_1.animation["Chain_1_room20"].time = chain_1.animation["Chain_1_room20"].length;
		chain_2.animation["Chain_2_room20"].time = chain_2.animation["Chain_2_room20"].length;
		chain_3.animation["Chain_3_room20"].time = chain_3.animation["Chain_3_room20"].length;
		chain_4.animation["Chain_4_room20"].time = chain_4.animation["Chain_4_room20"].length;
		
			chain_1.animation["Chain_1_room20"].speed = -1.0f;
		chain_2.animation["Chain_2_room20"].speed = -1.0f;
		chain_3.animation["Chain_3_room20"].speed = -1.0f;
		chain_4.animation["Chain_4_room20"].speed = -1.0f;
		chain_1.animation.Play("Chain_1_room20");
		chain_2.animation.Play("Chain_2_room20");
		chain_3.animation.Play("Chain_3_room20");
		chain_4.animation.Play("Chain_4_room20");
		
		gear_1.animation["Grate_gear_1"].time = gear_1.animation["Grate_gear_1"].length;
		gear_2.animation["Grate_gear_2"].time = gear_2.animation["Grate_gear_2"].length;
		gear_3.animation["Grate_gear_3"].time = gear_3.animation["Grate_gear_3"].length;
		gear_4.animation["Grate_gear_4"].time = gear_4.animation["Grate_gear_4"].length;
		
		gear_1.animation["Grate_gear_1"].speed = -1.0f;
		gear_2.animation["Grate_gear_2"].speed = -1.0f;
		gear_3.animation["Grate_gear_3"].speed = -1.0f;
		gear_4.animation["Grate_gear_4"].speed = -1.0f;
		
		// The gate reverses on downGate while Open plays upGate, so both objects need a "Grate"
		// clip.
		downGate.animation["Grate"].time = downGate.animation["Grate"].length;
		downGate.animation["Grate"].speed = -1.0f;
		downGate.animation.Play("Grate");
		gear_1.animation.Play("Grate_gear_1");
		gear_2.animation.Play("Grate_gear_2");
		gear_3.animation.Play("Grate_gear_3");
		gear_4.animation.Play("Grate_gear_4");
		
		rockFall.enableEmission = true;
		// Calling Open or Close again within 5 seconds replaces the pending StopFall, so the later
		// run's rocks and gears run their full 5 seconds.
		CancelInvoke("StopFall");
		Invoke("StopFall",5.0f);
		
		yield return null;
	}
	
	/// <summary>
	/// Only the gears are stopped; chain and gate clips are left running. For example, Open at 0 s
	/// and Close at 3 s give a single StopFall at 8 s.
	/// </summary>
	void StopFall()
	{
		rockFall.enableEmission = false;
		
		gear_1.animation.Stop();
		gear_2.animation.Stop();
		gear_3.animation.Stop();
		gear_4.animation.Stop();
	}
	
}
