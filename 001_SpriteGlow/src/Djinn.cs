/*
 * Idles a chained figure and swaps its face: DoStart slows the head, body, dress and both chain
 * clips to a quarter speed and starts them, then registers three coroutines that each set
 * faceImage's material texture to one of three expressions.
 */
using System.Collections;
using UnityEngine;

public class Djinn : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public GameObject faceImage;
	public Texture indifferent;
	public Texture happy;
	public Texture sad;
	public GameObject chainLeft;
	public GameObject chainRight;
	public GameObject dress;
	public GameObject head;

	// Methods
	protected override void DoStart()
    {
        base.DoStart();
        // Speed 0.25 makes a clip run four times slower, so a 2 s loop takes 8 s; the speed is set
        // on the named state, while Play() with no argument starts the component's default clip.
        this.head.animation["HeadIdle"].speed = 0.25f;
        this.head.animation.Play();
        this.animation["Djinn_Chained_Idle"].speed = 0.25f;
        this.animation.Play();
        this.dress.animation["Idle"].speed = 0.25f;
        this.dress.animation.Play();
        this.chainLeft.animation["left_chain_djinn"].speed = 0.25f;
        this.chainLeft.animation.Play();
        this.chainRight.animation["right_chain_djinn"].speed = 0.25f;
        this.chainRight.animation.Play();
        this.AddFunction("indifferent", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Indifferent));
        this.AddFunction("happy", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Happy));
        this.AddFunction("sad", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Sad));
    }

    public override void Stop()
    {
        // Does nothing
    }

	protected IEnumerator Indifferent()
    {
        // Each expression coroutine only swaps the texture and ends after one frame, so whichever
        // expression was called last stays on the face.
        this.faceImage.renderer.material.mainTexture = this.indifferent;
        yield return null;
        yield break;
    }

	protected IEnumerator Happy()
    {
        this.faceImage.renderer.material.mainTexture = this.happy;
        yield return null;
        yield break;
    }

	protected IEnumerator Sad()
    {
        this.faceImage.renderer.material.mainTexture = this.sad;
        yield return null;
        yield break;
    }
}
