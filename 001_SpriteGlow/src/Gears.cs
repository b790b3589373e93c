/*
 * Animates a gear puzzle in which each answer spins a set of gears up and back down. DoStart sets
 * every gear clip's speed to 0 before Play, so all clips run but hold their pose. Each registered
 * step then raises its gears' speed from gearStart to gearEnd over duration seconds and, once that
 * ramp ends, starts a matching Stop coroutine that lowers it back to 0. The four steps drive
 * gear_03 to gear_06, gear_07 to gear_09, gear_02 with gear_10, or gear_11 with gear_12, and every
 * step also drives gear_slot.
 */
using System.Collections;
using UnityEngine;

public class Gears : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public GameObject gear_02;
	public GameObject gear_03;
	public GameObject gear_04;
	public GameObject gear_05;
	public GameObject gear_06;
	public GameObject gear_07;
	public GameObject gear_08;
	public GameObject gear_09;
	public GameObject gear_10;
	public GameObject gear_11;
	public GameObject gear_12;
	public GameObject gear_slot;
	/// <summary>
	/// rampUpTime times the ramp up and rampDownTime the ramp down; both are fields shared by all steps, so
	/// overlapping steps advance and reset the same timer.
	/// </summary>
	private float rampDownTime;
	private float rampUpTime;
	/// <summary>
	/// gearStart keeps its default 0, so ramps run between speed 0 and gearEnd 1 over duration 2 s,
	/// and a step keeps its gears turning for about 4 s in all.
	/// </summary>
	private float gearStart;
	private float gearEnd = 1f;
	private float duration = 2f;

	// Methods
	protected override void DoStart()
    {
        base.DoStart();
        // Speed 0 with Play keeps each clip active but frozen, so later speed changes alone start
        // and stop the motion without restarting the clip.
        this.gear_02.animation["Gear_2_correct"].speed = 0f;
        this.gear_03.animation["Gear_03_correct"].speed = 0f;
        this.gear_04.animation["Gear_04_correct"].speed = 0f;
        this.gear_05.animation["Gear_05_correct"].speed = 0f;
        this.gear_06.animation["Gear_06_correct"].speed = 0f;
        this.gear_07.animation["Gear_07_correct"].speed = 0f;
        this.gear_08.animation["Gear_08_correct"].speed = 0f;
        this.gear_09.animation["Gear_09_correct"].speed = 0f;
        this.gear_10.animation["Gear_10_correct"].speed = 0f;
        this.gear_11.animation["Gear_11_correct"].speed = 0f;
        this.gear_12.animation["Gear_12_correct"].speed = 0f;
        this.gear_slot.animation["GearSlot_correct"].speed = 0f;
        this.gear_02.animation.Play();
        this.gear_03.animation.Play();
        this.gear_04.animation.Play();
        this.gear_05.animation.Play();
        this.gear_06.animation.Play();
        this.gear_07.animation.Play();
        this.gear_08.animation.Play();
        this.gear_09.animation.Play();
        this.gear_10.animation.Play();
        this.gear_11.animation.Play();
        this.gear_12.animation.Play();
        this.gear_slot.animation.Play();
        // wrong, right_1, right_2 and right_3 map to Wrong, Right1, Right2 and Right3.
        this.AddFunction("wrong", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Wrong));
        this.AddFunction("right_1", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Right1));
        this.AddFunction("right_2", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Right2));
        this.AddFunction("right_3", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Right3));
    }

	public override void Stop()
    {
        return;
    }

	protected IEnumerator Right1()
    {
        // rampUpTime rises by frame time until it reaches duration; with duration 2 and a 0.5 s frame,
        // speed goes 0.25, 0.5, 0.75, 1.
        while (this.rampUpTime < this.duration)
        {
            this.rampUpTime = this.rampUpTime + Time.deltaTime;
            // Mathf.Lerp clamps its third argument to 0..1, so when the last frame overshoots, for
            // example rampUpTime 2.01 giving 1.005, the speed still stops at exactly 1.
            this.gear_03.animation["Gear_03_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_04.animation["Gear_04_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_05.animation["Gear_05_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_06.animation["Gear_06_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            yield return null;
        }
        // Always true after the loop; rampUpTime is reset to 0 so the next step can ramp again, then the
        // slow-down starts.
        if (this.rampUpTime >= this.duration)
        {
            this.rampUpTime = 0f;
            StartCoroutine(Right1Stop());
        }
        yield break;
    }

	/// <summary>
	/// Mirror of Right1 for the same gears, lerping from gearEnd to gearStart: with 0.5 s frames
	/// the speed goes 0.75, 0.5, 0.25, 0, leaving the gears frozen at whatever pose they reached
	/// rather than back at the first frame.
	/// </summary>
	protected IEnumerator Right1Stop()
    {
        while (this.rampDownTime < this.duration)
        {
            this.rampDownTime = this.rampDownTime + Time.deltaTime;
            this.gear_03.animation["Gear_03_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_04.animation["Gear_04_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_05.animation["Gear_05_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_06.animation["Gear_06_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            yield return null;
        }
        if (this.rampDownTime >= this.duration)
        {
            // Resetting rampDownTime lets the next step's slow-down start again from full speed.
            this.rampDownTime = 0f;
        }
        yield break;
    }

	/// <summary>
	/// Same ramp as Right1, applied to gear_07, gear_08, gear_09 and gear_slot.
	/// </summary>
	protected IEnumerator Right2()
    {
        while (this.rampUpTime < this.duration)
        {
            this.rampUpTime = this.rampUpTime + Time.deltaTime;
            this.gear_07.animation["Gear_07_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_08.animation["Gear_08_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_09.animation["Gear_09_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            yield return null;
        }
        if (this.rampUpTime >= this.duration)
        {
            // Reset before starting Right2Stop so the following step ramps up from 0 instead of
            // finding the timer already at duration and skipping its loop.
            this.rampUpTime = 0f;
            StartCoroutine(Right2Stop());
        }
        yield break;
    }

	/// <summary>
	/// Lowers gear_07, gear_08, gear_09 and gear_slot from speed 1 to 0 over duration.
	/// </summary>
	protected IEnumerator Right2Stop()
    {
        while (this.rampDownTime < this.duration)
        {
            this.rampDownTime = this.rampDownTime + Time.deltaTime;
            this.gear_07.animation["Gear_07_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_08.animation["Gear_08_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_09.animation["Gear_09_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            yield return null;
        }
        if (this.rampDownTime >= this.duration)
        {
            this.rampDownTime = 0f;
        }
        yield break;
    }

	/// <summary>
	/// Ramps gear_10, gear_02 and gear_slot the same way the right steps ramp theirs; only the
	/// choice of gears differs.
	/// </summary>
	protected IEnumerator Wrong()
    {
        while (this.rampUpTime < this.duration)
        {
            this.rampUpTime = this.rampUpTime + Time.deltaTime;
            this.gear_10.animation["Gear_10_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_02.animation["Gear_2_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            yield return null;
        }
        if (this.rampUpTime >= this.duration)
        {
            this.rampUpTime = 0f;
            StartCoroutine(WrongStop());
        }
        yield break;
    }

	/// <summary>
	/// Brings gear_10, gear_02 and gear_slot back to speed 0 over duration.
	/// </summary>
	protected IEnumerator WrongStop()
    {
        while (this.rampDownTime < this.duration)
        {
            this.rampDownTime = this.rampDownTime + Time.deltaTime;
            this.gear_10.animation["Gear_10_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_02.animation["Gear_2_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            yield return null;
        }
        if (this.rampDownTime >= this.duration)
        {
            this.rampDownTime = 0f;
        }
        yield break;
    }

	/// <summary>
	/// Ramp-up for gear_11, gear_12 and gear_slot, followed by Right3Stop.
	/// </summary>
	protected IEnumerator Right3()
    {
        while (this.rampUpTime < this.duration)
        {
            this.rampUpTime = this.rampUpTime + Time.deltaTime;
            this.gear_11.animation["Gear_11_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_12.animation["Gear_12_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearStart, this.gearEnd, this.rampUpTime / this.duration);
            yield return null;
        }
        if (this.rampUpTime >= this.duration)
        {
            this.rampUpTime = 0f;
            StartCoroutine(Right3Stop());
        }
        yield break;
    }

	/// <summary>
	/// Ends with gear_11, gear_12 and gear_slot at speed 0 and the down timer reset.
	/// </summary>
	protected IEnumerator Right3Stop()
    {
        while (this.rampDownTime < this.duration)
        {
            this.rampDownTime = this.rampDownTime + Time.deltaTime;
            this.gear_11.animation["Gear_11_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_12.animation["Gear_12_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            this.gear_slot.animation["GearSlot_correct"].speed = Mathf.Lerp(this.gearEnd, this.gearStart, this.rampDownTime / this.duration);
            // Yielding null advances the ramp once per frame, so its step size follows
            // Time.deltaTime.
            yield return null;
        }
        if (this.rampDownTime >= this.duration)
        {
            this.rampDownTime = 0f;
        }
        yield break;
    }
}
