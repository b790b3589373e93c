/*
 * Drives a fire creature's two idle particle systems: "fire_elemental_appears" and
 * "fire_elemental_destroyed" switch their emission on and off, while "fire_elemental_irate" and
 * "fire_elemental_taken" push both systems to short, dense bursts during a clip and then write
 * back fixed resting values.
 */
using System.Collections;
using UnityEngine;

public class FireElemental : WELRENIX.Animation.WelrenixAnimation
{
	// Fields
	public ParticleSystem idleFire_1;
	public ParticleSystem idleFire_2;
	public GameObject fireElemental;

	// Methods
	protected override void DoStart()
	{
		base.DoStart();
		this.AddFunction("fire_elemental_appears", new AnimationFunction(this.Appears));
		this.AddFunction("fire_elemental_irate", new AnimationFunction(this.IrateFireTimer));
		this.AddFunction("fire_elemental_taken", new AnimationFunction(this.IrateFire));
		this.AddFunction("fire_elemental_destroyed", new AnimationFunction(this.Destroyed));
	}

	public override void Stop()
	{
        return;
	}

	protected IEnumerator Appears()
	{
		this.idleFire_1.enableEmission = true;
        this.idleFire_2.enableEmission = true;
        yield return null;
        yield break;
    }

	private IEnumerator IrateFire()
    {
        // Burst values: idleFire_1 goes from lifetime 1 and rate 30 to 0.2 and 150, and idleFire_2
        // from 0.5 and 2 to 0.1 and 10; the resting values set after the wait are constants, not
        // read back from the systems.
        this.idleFire_1.startLifetime = 0.2f;
        this.idleFire_1.emissionRate = 150f;
        this.idleFire_2.startLifetime = 0.1f;
        this.idleFire_2.emissionRate = 10f;
        this.animation.Play("Fire_Elemental");
        yield return new WaitForSeconds(3f);
        this.idleFire_1.startLifetime = 1f;
        this.idleFire_1.emissionRate = 30f;
        this.idleFire_2.startLifetime = 0.5f;
        this.idleFire_2.emissionRate = 2f;
        yield break;
    }

	protected IEnumerator IrateFireTimer()
    {
        this.idleFire_1.startLifetime = 0.2f;
        this.idleFire_1.emissionRate = 150f;
        this.idleFire_2.startLifetime = 0.1f;
        this.idleFire_2.emissionRate = 10f;
        this.animation.Play("FireElementalIrate");
        yield return new WaitForSeconds(1.8f);
        this.idleFire_1.startLifetime = 1f;
        this.idleFire_1.emissionRate = 30f;
        this.idleFire_2.startLifetime = 0.5f;
        this.idleFire_2.emissionRate = 2f;
        // Unlike IrateFire, this version returns fireElemental to its idle clip with a CrossFade
        // once the 1.8 s burst ends.
        this.fireElemental.animation.CrossFade("FireElementalIdle");
        yield break;
    }

	protected IEnumerator Destroyed()
    {
        this.idleFire_1.enableEmission = false;
        this.idleFire_2.enableEmission = false;
        yield return null;
        yield break;
    }
}
