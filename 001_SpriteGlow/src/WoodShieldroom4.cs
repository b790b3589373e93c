/*
 * Raises a wooden shield at half speed when "raise" runs, then cross-fades to a lowering clip two
 * seconds later.
 */
using System.Collections;

using WELRENIX.Animation;

public class WoodShieldroom4 : WelrenixAnimation 
{
	public WoodShieldroom4()
	{

	}
	
	protected override void DoStart()
	{
		base.DoStart();
		AddFunction("raise", new AnimationFunction(Raise));
	
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
	}
	
	protected IEnumerator Raise()
	{
		animation["WoodenShield"].speed = 0.5f;
		animation.Play("WoodenShield");
		// Invoke looks Lower up by name, so renaming that method stops the lowering without any
		// compile error.
		Invoke("Lower", 2f);
		
		yield return null;
	}
	
	private void Lower()
	{
		animation.CrossFade("WoodenShieldLower", 0.5f);
	}
}
