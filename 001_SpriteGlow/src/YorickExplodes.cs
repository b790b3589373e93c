using System.Collections;
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.TransitionSystem;

public class YorickExplodes : WelrenixAnimation 
{
	protected override void DoStart()
	{
		base.DoStart();
		
		AddFunction("YorickExplodes", new WelrenixAnimation.AnimationFunction(YourHeadAsplode));
		
		// The handler is added on start and removed on destroy. Each transition rewinds the
		// explosion.
		EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);

	}
		
	protected override void DoDestroy()
	{
		base.DoDestroy();
		
		// We do this to ensure that when the hero returns to the scene
		// what they are doing is reset to a known good state.
		EventManager.Instance.Unsubscribe<TransitionReadyEvent>(OnTransitionReady);
	}
	
	/// <summary>
	/// Stop the art from doing anything.
	/// </summary>
	public override void Stop()
	{
		
	}
	
	private void OnTransitionReady(TransitionReadyEvent theEvent)
	{
		// Stop and Rewind return the clip to its first frame, so the next trigger plays it from
		// the start.
		animation.Stop();
		animation.Rewind();
	}

	protected IEnumerator YourHeadAsplode()
	{
		animation.Play();
		yield return null;
		
	}
}
