/*
 * Registers one coroutine under "dragon_idle" that plays the clip of the same name on this
 * object's Animation component and finishes after one frame.
 */
using System.Collections;

public class DragonIdle : WELRENIX.Animation.WelrenixAnimation
{
	// Methods
	protected override void DoStart()
    {
        base.DoStart();
        this.AddFunction("dragon_idle", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Idle));
    }

	public override void Stop()
    {
        return;
    }

	protected IEnumerator Idle()
    {
        this.animation.Play("dragon_idle");
        yield return null;
        yield break;
    }
}
