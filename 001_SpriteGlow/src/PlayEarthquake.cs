/*
 * Scene action that spawns an earthquake for Duration. With FinishToContinue set, it posts a delay
 * request and reports completion only when the earthquake animation ends.
 */
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using UnityEngine;
using WELRENIX.Utility.Extensions;

public class PlayEarthquake : Action {

	public bool FinishToContinue;
	public float Duration = 1.0f;
	
	public override void Execute(InteractionData interactionData) {

		if (FinishToContinue) {
			EventManager.Instance.PostImmediately(new ActionDelayRequest(-1));
			EventManager.Instance.Subscribe<AnimationCompletedEvent>(OnAnimationCompleted);
		}
		
		Earthquake quake = WelrenixBase.CreateInstance<Earthquake>();
        quake.Play(Duration);
	}

	private void OnAnimationCompleted(AnimationCompletedEvent theEvent) {
		// Events for other animations are ignored, so only Quake ends the wait and removes this
		// handler.
		if (theEvent.AnimationPlayed == "Quake") {
			EventManager.Instance.Unsubscribe<AnimationCompletedEvent>(OnAnimationCompleted);
			EventManager.Instance.PostImmediately(new ActionCompletedEvent());
		}
	}
}
