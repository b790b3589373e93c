/*
 * Plays a staff's appearance as a timed chain of particle bursts, lights and a sprite fade, and
 * later turns off its god-beam emitters. DoAwake caches the FadingSprite on this object, and
 * DoStart sets its alpha to 0, so the sprite starts hidden until Appears fades it in; DoStart
 * relies on DoAwake having run first. The two coroutines are registered under "staff_appears" and
 * "staff_removed".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Save;

public class StaffOfAgesAnim : WELRENIX.Animation.WelrenixAnimation 
{

	public GameObject energyBall;
	
	public GameObject energySparks;
	
	public GameObject light1;
	
	public GameObject godBeams;

	public GameObject explosive;
	
	public ParticleSystem godBeams_1;
	public ParticleSystem godBeams_2;
	public ParticleSystem godBeams_3;
	
	public ParticleSystem lightning;
	public ParticleSystem lightningFlash;
	
	public ParticleSystem lightning2;
	public ParticleSystem lightningFlash2;

    public ParticleSystem debris1;
    public ParticleSystem debris2;

    public FadingSprite m_fadingSprite;

    protected override void DoAwake()
    {
        base.DoAwake();

        // Assigning here replaces any value set on the public field in the inspector.
        m_fadingSprite = GetComponent<FadingSprite>();
    }

    protected override void DoStart()
    {
        base.DoStart();

        m_fadingSprite.Alpha = 0.0f;

		AddFunction("staff_appears", new AnimationFunction(Appears));
		AddFunction("staff_removed", new AnimationFunction(Removed));
	}
	
	public override void Stop()
	{
	}

	protected IEnumerator Appears()
	{
		animation.Play();
		
			yield return new WaitForSeconds(0.5f);
			
		energySparks.particleEmitter.emit = true;

        debris1.enableEmission = true;
        debris2.enableEmission = true;

			yield return new WaitForSeconds(0.5f);
			
		energyBall.particleEmitter.emit = true;
		
		light1.SetActive(true);
		
			yield return new WaitForSeconds(2.0f);
			
		// The first lightning starts 3 seconds in and the second 3 seconds later, and both pairs
		// stay on until the sequence ends at 8 seconds.
		lightning.enableEmission = true;
		lightningFlash.enableEmission = true;
		
			yield return new WaitForSeconds(3.0f);
			
		lightning2.enableEmission = true;
		lightningFlash2.enableEmission = true;
			
			yield return new WaitForSeconds(0.5f);
			
		explosive.SetActive(true);

		energyBall.particleEmitter.emit = false;
			
			yield return new WaitForSeconds(0.5f);

        // The sprite fade starts at 7 seconds, and the beams and cleanup follow one second later.
        m_fadingSprite.FadeIn(1.0f);

			yield return new WaitForSeconds(1.0f);

		godBeams.SetActive(true);
		light1.SetActive(false);
		
		lightning2.enableEmission = false;
		lightningFlash2.enableEmission = false;
		
		lightning.enableEmission = false;
		lightningFlash.enableEmission = false;
        energySparks.particleEmitter.emit = false;
        debris1.enableEmission = false;
        debris2.enableEmission = false;
	}
	
	protected IEnumerator Removed()
	{
		// Only the three god-beam particle systems stop here; the godBeams GameObject that Appears
		// activates stays active.
		godBeams_1.enableEmission = false;
		godBeams_2.enableEmission = false;
		godBeams_3.enableEmission = false;

		yield return null;
	}

}
