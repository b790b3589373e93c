/*
 * Stages a firedrake's arrival, attack and defeat through four coroutines registered under string
 * names. Appear and Attack each show a fire screen object for a set time, and Attack swaps the
 * distant body, wing and tail sprites and their wing flames for a close-up body and wings while
 * its screen is active. The defeat path sprays water, hides the distant view through Hide, then
 * releases leftover smoke. Effects come from two kinds of emitter: ParticleSystem fields toggled
 * by enableEmission, and objects whose particleEmitter.emit flag is set.
 */
using System.Collections;
using UnityEngine;

public class FiredrakeAnim : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public GameObject fireBall;
	public GameObject fireScreen;
	public GameObject fireScreen2;
	public GameObject body;
	public GameObject tail;
	public GameObject firedrakeAttack;
	public GameObject firedrakeIdle;
	public GameObject far_body;
	public GameObject far_wing;
	public GameObject far_tail;
	public GameObject close_body;
	public GameObject close_wing;
	public GameObject wingFlame1;
	public GameObject wingFlame2;
	public GameObject wingFlame3;
	public GameObject wingFlame4;
	public GameObject wingFlame5;
	public GameObject closeWing_1;
	public GameObject closeWing_2;
	public GameObject mainSmoke;
	public GameObject leftOverSmoke;
	public ParticleSystem element_1;
	public ParticleSystem element_2;
	public ParticleSystem element_3;
	public ParticleSystem water_left;
	public ParticleSystem water_right;
	public GameObject waterParent;

	// Methods
	protected override void DoStart()
    {
        base.DoStart();
        this.AddFunction("firedrake_appears", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Appear));
        this.AddFunction("firedrake_destroyed", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.FiredrakeDestroyedTimer));
        this.AddFunction("firedrake_attack", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.Attack));
        // waterRelease starts SprayWater alone, so the spray runs without the Hide and smoke steps
        // that firedrake_destroyed adds.
        this.AddFunction("waterRelease", new WELRENIX.Animation.WelrenixAnimation.AnimationFunction(this.SprayWater));
    }

	public override void Stop()
    {
        return;
    }

	/// <summary>
	/// Turns off the distant view's renderers and deactivates its five wing flames; the close-up
	/// parts are untouched.
	/// </summary>
	private void Hide()
    {
        this.far_body.renderer.enabled = false;
        this.far_tail.renderer.enabled = false;
        this.far_wing.renderer.enabled = false;
        this.wingFlame1.SetActive(false);
        this.wingFlame2.SetActive(false);
        this.wingFlame3.SetActive(false);
        this.wingFlame4.SetActive(false);
        this.wingFlame5.SetActive(false);
    }

	protected IEnumerator Appear()
    {
        this.fireScreen.SetActive(true);
        yield return new WaitForSeconds(1.05f);
        this.fireScreen.SetActive(false);
        yield break;
    }

	protected IEnumerator Attack()
    {
        this.fireScreen2.SetActive(true);
        yield return new WaitForSeconds(0.75f);
        // The swap happens 0.75 s in, while fireScreen2 is still active; the screen goes off 0.3 s
        // later, at 1.05 s.
        this.far_body.renderer.enabled = false;
        this.far_tail.renderer.enabled = false;
        this.far_wing.renderer.enabled = false;
        this.wingFlame1.SetActive(false);
        this.wingFlame2.SetActive(false);
        this.wingFlame3.SetActive(false);
        this.wingFlame4.SetActive(false);
        this.wingFlame5.SetActive(false);
        this.close_body.renderer.enabled = true;
        this.close_wing.renderer.enabled = true;
        this.closeWing_1.SetActive(true);
        this.closeWing_2.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        this.fireScreen2.SetActive(false);
        yield break;
    }

	protected IEnumerator FiredrakeDestroyedTimer()
    {
        // Yielding on the nested coroutine waits for the whole spray, about 3.8 s, before Hide
        // runs; LeftOverSmoke is then started without waiting, so this coroutine ends at once.
        yield return StartCoroutine(SprayWater());
        this.Hide();
        StartCoroutine(LeftOverSmoke());
    }

	protected IEnumerator LeftOverSmoke()
    {
        // Leftover smoke emits from 0.3 s to 3.3 s after Hide.
        yield return new WaitForSeconds(0.3f);
        this.leftOverSmoke.particleEmitter.emit = true;
        yield return new WaitForSeconds(3f);
        this.leftOverSmoke.particleEmitter.emit = false;
        yield return new WaitForSeconds(1f);
        yield break;
    }

	/// <summary>
	/// Trace: the three element systems and waterParent's default clip start at 0 s, the water jets
	/// and main smoke at 2 s, the elements stop at 2.5 s, and water and smoke stop at 3.8 s.
	/// </summary>
	protected IEnumerator SprayWater()
    {
        this.element_1.enableEmission = true;
        this.element_2.enableEmission = true;
        this.element_3.enableEmission = true;
        this.waterParent.animation.Play();
        yield return new WaitForSeconds(2f);
        this.water_left.enableEmission = true;
        this.water_right.enableEmission = true;
        this.mainSmoke.particleEmitter.emit = true;
        yield return new WaitForSeconds(0.5f);
        this.element_1.enableEmission = false;
        this.element_2.enableEmission = false;
        this.element_3.enableEmission = false;
        yield return new WaitForSeconds(1.3f);
        this.water_left.enableEmission = false;
        this.water_right.enableEmission = false;
        this.mainSmoke.particleEmitter.emit = false;
        yield break;
    }
}
