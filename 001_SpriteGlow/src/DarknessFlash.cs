/*
 * Plays a paired fire-versus-darkness sequence: DoStart registers five coroutines under string
 * names with AddFunction, and each one starts a named clip on both fireElemental and
 * darknessElemental, then switches groups of three flash objects on for half a second at fixed
 * delays. The delays are counted from the moment the clips start, so they line the flashes up with
 * points inside those clips. The eighteen flash objects form six groups of three; Appear1 uses two
 * groups, each other coroutine uses one, and no group is shared between coroutines.
 */
using System.Collections;

public class DarknessFlash : WELRENIX.Animation.WelrenixAnimation
{
    /// <summary>
    /// Both elementals need legacy Animation components that hold every clip name the coroutines
    /// play.
    /// </summary>
    public UnityEngine.GameObject fireElemental;
    public UnityEngine.GameObject darknessElemental;
    /// <summary>
    /// flash1 to flash18 are used in fixed groups of three, and each group is turned on and off
    /// together.
    /// </summary>
    public UnityEngine.GameObject flash1;
    public UnityEngine.GameObject flash2;
    public UnityEngine.GameObject flash3;
    public UnityEngine.GameObject flash4;
    public UnityEngine.GameObject flash5;
    public UnityEngine.GameObject flash6;
    public UnityEngine.GameObject flash7;
    public UnityEngine.GameObject flash8;
    public UnityEngine.GameObject flash9;
    public UnityEngine.GameObject flash10;
    public UnityEngine.GameObject flash11;
    public UnityEngine.GameObject flash12;
    public UnityEngine.GameObject flash13;
    public UnityEngine.GameObject flash14;
    public UnityEngine.GameObject flash15;
    public UnityEngine.GameObject flash16;
    public UnityEngine.GameObject flash17;
    public UnityEngine.GameObject flash18;

    // Methods
    protected override void DoStart()
    {
        base.DoStart();
        // The key "appears" maps to Appear1; the other keys follow the coroutine names.
        this.AddFunction("appears", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Appear1));
        this.AddFunction("clash_1", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Clash_1));
        this.AddFunction("clash_2", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Clash_2));
        this.AddFunction("clash_3", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Clash_3));
        this.AddFunction("fire_losing", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.FireLosing));
    }

    /// <summary>
    /// Left empty, so calling Stop on this class does nothing to a flash sequence that is already
    /// running.
    /// </summary>
    public override void Stop()
    {
        return;
    }

    /// <summary>
    /// Trace: flashes 1 to 3 are on from 0 s to 0.5 s, all are off for 0.63 s, then flashes 4 to 6
    /// are on from 1.13 s to 1.63 s after the clips start.
    /// </summary>
    protected IEnumerator Appear1()
    {
        this.fireElemental.animation.Play("FireInDarknessAppear");
        this.darknessElemental.animation.Play("DarknessElementalAppear");
        this.flash1.SetActive(true);
        this.flash2.SetActive(true);
        this.flash3.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash1.SetActive(false);
        this.flash2.SetActive(false);
        this.flash3.SetActive(false);
        yield return new UnityEngine.WaitForSeconds(0.63f);
        this.flash4.SetActive(true);
        this.flash5.SetActive(true);
        this.flash6.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash4.SetActive(false);
        this.flash5.SetActive(false);
        this.flash6.SetActive(false);
        yield break;
    }

    protected IEnumerator Clash_1()
    {
        this.fireElemental.animation.Play("FireClash_1");
        this.darknessElemental.animation.Play("DarknessClash_1");
        // The 1.95 s lead places the flash inside the clash clips; flashes 7 to 9 are on from 1.95
        // s to 2.45 s.
        yield return new UnityEngine.WaitForSeconds(1.95f);
        this.flash7.SetActive(true);
        this.flash8.SetActive(true);
        this.flash9.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash7.SetActive(false);
        this.flash8.SetActive(false);
        this.flash9.SetActive(false);
        yield break;
    }

    protected IEnumerator Clash_2()
    {
        this.fireElemental.animation.Play("FireClash_2");
        this.darknessElemental.animation.Play("DarknessClash_2");
        // Same shape as Clash_1 with a shorter lead: flashes 10 to 12 show from 1.5 s to 2.0 s.
        yield return new UnityEngine.WaitForSeconds(1.5f);
        this.flash10.SetActive(true);
        this.flash11.SetActive(true);
        this.flash12.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash10.SetActive(false);
        this.flash11.SetActive(false);
        this.flash12.SetActive(false);
        yield break;
    }

    protected IEnumerator Clash_3()
    {
        this.fireElemental.animation.Play("FireClash_3");
        this.darknessElemental.animation.Play("DarknessClash_3");
        // Flashes 13 to 15 show from 1.0 s to 1.5 s after the clips start.
        yield return new UnityEngine.WaitForSeconds(1f);
        this.flash13.SetActive(true);
        this.flash14.SetActive(true);
        this.flash15.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash13.SetActive(false);
        this.flash14.SetActive(false);
        this.flash15.SetActive(false);
        yield break;
    }

    protected IEnumerator FireLosing()
    {
        this.fireElemental.animation.Play("FireClash_End");
        this.darknessElemental.animation.Play("DarknessClash_End");
        // Flashes 16 to 18 show from 0.5 s to 1.0 s into the closing clips.
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash16.SetActive(true);
        this.flash17.SetActive(true);
        this.flash18.SetActive(true);
        yield return new UnityEngine.WaitForSeconds(0.5f);
        this.flash16.SetActive(false);
        this.flash17.SetActive(false);
        this.flash18.SetActive(false);
        yield break;
    }
}
