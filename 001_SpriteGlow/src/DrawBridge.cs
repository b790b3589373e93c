/*
 * Opens and closes a drawbridge by playing one gear clip on this object and one clip on each
 * chain, forward for "open" and backward for "close", then stopping the gear clip after 4 s; the
 * chain clips are not stopped here.
 */
using System.Collections;
using UnityEngine;

public class DrawBridge : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public GameObject chainLeft;
	public GameObject chainRight;

	// Methods
	protected override void DoStart()
	{
		base.DoStart();
		this.AddFunction("open", new AnimationFunction(this.Open));
		this.AddFunction("close", new AnimationFunction(this.Close));
	}

	public override void Stop()
	{
        return;
    }

	protected IEnumerator Open()
    {
        Animation chainLeftAnimation = chainLeft.animation;
        Animation chainRightAnimation = chainRight.animation;
        // Speed is set back to 1 because Close leaves these same states at -1; without it, opening
        // after a close would run backward.
        this.animation["DrawBridgeGear"].speed = 1f;
        this.animation.Play("DrawBridgeGear");
        chainLeftAnimation["DrawBridgeChainLeft"].speed = 1f;
        chainLeftAnimation.Play("DrawBridgeChainLeft");
        chainRightAnimation["DrawBridgeChainRight"].speed = 1f;
        chainRightAnimation.Play("DrawBridgeChainRight");
        yield return new WaitForSeconds(4f);
        // The gear stops 4 s after starting, whether or not its clip has reached its end.
        this.animation.Stop("DrawBridgeGear");
        yield break;
    }

	protected IEnumerator Close()
    {
        Animation gearAnimation = this.animation;
        Animation chainLeftAnimation = chainLeft.animation;
        Animation chainRightAnimation = chainRight.animation;
        // Starting each clip at its length with speed -1 runs it from its last frame back to its
        // first, so the opening clips also serve for closing.
        gearAnimation["DrawBridgeGear"].time = gearAnimation["DrawBridgeGear"].length;
        gearAnimation["DrawBridgeGear"].speed = -1f;
        chainLeftAnimation["DrawBridgeChainLeft"].time = chainLeftAnimation["DrawBridgeChainLeft"].length;
        chainLeftAnimation["DrawBridgeChainLeft"].speed = -1f;
        chainRightAnimation["DrawBridgeChainRight"].time = chainRightAnimation["DrawBridgeChainRight"].length;
        chainRightAnimation["DrawBridgeChainRight"].speed = -1f;
        chainLeftAnimation.Play("DrawBridgeChainLeft");
        chainRightAnimation.Play("DrawBridgeChainRight");
        gearAnimation.Play("DrawBridgeGear");
        yield return new WaitForSeconds(4f);
        gearAnimation.Stop("DrawBridgeGear");
        yield break;
    }
}
