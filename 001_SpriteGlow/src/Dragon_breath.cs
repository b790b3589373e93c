/*
 * Runs one fire-breath cycle on a dragon sprite: a single coroutine, registered as "breath_fire",
 * flips image's texture through five frames into the breath pose, turns the flame, smoke and spark
 * particle systems on, holds, flips the frames back to idle, then swaps those effects for four
 * ground-smoke systems that die out one by one. A full run switches off every one of the eleven
 * systems it switched on.
 */
using System.Collections;
using UnityEngine;

public class Dragon_breath : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public GameObject image;
	public ParticleSystem fire;
	public ParticleSystem fire2;
	public ParticleSystem fire3;
	public ParticleSystem fire4;
	public ParticleSystem smoke2;
	public ParticleSystem smoke3;
	public ParticleSystem sparks;
	public ParticleSystem groundSmoke1;
	public ParticleSystem groundSmoke2;
	public ParticleSystem groundSmoke3;
	public ParticleSystem groundSmoke4;
	/// <summary>
	/// idle, breath and breath_1 to breath_5 form a flip-book; the five numbered frames are shown
	/// forward to open the mouth and backward to close it.
	/// </summary>
	public Texture idle;
	public Texture breath;
	public Texture breath_1;
	public Texture breath_2;
	public Texture breath_3;
	public Texture breath_4;
	public Texture breath_5;

	// Methods
	protected override void DoStart()
    {
        base.DoStart();
        this.AddFunction("breath_fire", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.BreathFire));
    }

	public override void Stop()
    {
        return;
    }

	private IEnumerator BreathFire()
    {
        // WaitForSeconds resumes on the first frame after 0.02 s have passed, so at 60 fps each of
        // these textures stays on screen for two rendered frames.
        this.image.renderer.material.mainTexture = this.breath_1;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_2;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_3;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_4;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_5;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath;
        // The main fire starts with the full breath pose; the other six systems join it 0.3 s
        // later.
        this.fire.enableEmission = true;
        yield return new WaitForSeconds(0.3f);
        this.fire2.enableEmission = true;
        this.fire3.enableEmission = true;
        this.fire4.enableEmission = true;
        this.smoke2.enableEmission = true;
        this.smoke3.enableEmission = true;
        this.sparks.enableEmission = true;
        // Trace from the first frame: about 0.1 s of opening frames, 0.3 s of main fire alone,
        // then 2.6 s of full breath, so the closing frames begin about 3.0 s in.
        yield return new WaitForSeconds(2.6f);
        this.image.renderer.material.mainTexture = this.breath_5;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_4;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_3;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_2;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.breath_1;
        yield return new WaitForSeconds(0.02f);
        this.image.renderer.material.mainTexture = this.idle;
        this.fire.enableEmission = false;
        this.fire2.enableEmission = false;
        this.fire3.enableEmission = false;
        this.fire4.enableEmission = false;
        this.smoke2.enableEmission = false;
        this.smoke3.enableEmission = false;
        this.sparks.enableEmission = false;
        this.groundSmoke1.enableEmission = true;
        this.groundSmoke2.enableEmission = true;
        this.groundSmoke3.enableEmission = true;
        this.groundSmoke4.enableEmission = true;
        // CrossFade blends into dragon_idle over 1 s while the ground smoke is already emitting.
        this.animation.CrossFade("dragon_idle", 1f);
        // Ground smoke stops in the order 3, 4, 2, 1, at 1.5 s, 1.8 s, 2.0 s and 2.3 s after it
        // starts.
        yield return new WaitForSeconds(1.5f);
        this.groundSmoke3.enableEmission = false;
        yield return new WaitForSeconds(0.3f);
        this.groundSmoke4.enableEmission = false;
        yield return new WaitForSeconds(0.2f);
        this.groundSmoke2.enableEmission = false;
        yield return new WaitForSeconds(0.3f);
        this.groundSmoke1.enableEmission = false;
        yield break;
    }
}
