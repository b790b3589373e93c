/*
 * Stages a shield being raised, hit by fire and then either lowered or destroyed, using timed
 * Invoke calls on one legacy Animation plus particle effects. Raise and Destroyed open the same
 * way: the half-speed raise clip, then Hit at 0.9 s. Hit plays the fire impact and calls Withstand
 * 0.25 s later to hold the shield with fire and sparks running. Raise lowers the shield at 4 s.
 * Destroyed instead calls DestroyShield at 1.5 s, which fades the shield sprite and chains
 * StopFire and Lower.
 */
using System.Collections;
using WELRENIX.Save;
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Sound;
using WELRENIX.Controls;
using WELRENIX.Utility;
using WELRENIX.Persistent;
using WELRENIX.Animation;
using UnityEngine;

public class IronShieldAnim : WelrenixAnimation
    {
	    public ParticleSystem shieldFire;
	    public ParticleSystem shieldFireFront;
		public GameObject sparks1;
		public GameObject sparks2;
        public FadingSprite m_fadingSprite;
        public GameObject ironShieldImage;
		
        #region Setup
        protected override void DoAwake()
        {
            base.DoAwake();
            // The FadingSprite is looked up on ironShieldImage here, replacing any value set on
            // the public field. DoStart writes its Alpha, so ironShieldImage must carry that
            // component.
            m_fadingSprite = ironShieldImage.GetComponent<FadingSprite>();
        }

        protected override void DoStart()
        {
            base.DoStart();
			
			m_fadingSprite.Alpha = 1f;
			
            AddFunction("raise", Raise);
            AddFunction("destroyed", Destroyed);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Raise()
        {
            // The speed is stored on the clip's state, so later plays of WoodenShield on this
            // component also run at half speed.
            animation["WoodenShield"].speed = 0.5f;
            animation.Play("WoodenShield");
			
			Invoke("Hit", 0.9f);
			Invoke("Lower", 4f);
			
			yield return null;
		}
		
		protected IEnumerator Destroyed()
        {
			animation["WoodenShield"].speed = 0.5f;
            animation.Play("WoodenShield");
			
			Invoke("Hit", 0.9f);
			// Trace for Destroyed: Hit at 0.9 s, Withstand at 1.15 s turns sparks on,
			// DestroyShield at 1.5 s turns them off and the front fire on, then StopFire at 2.0 s
			// and Lower at 4.5 s.
			Invoke("DestroyShield", 1.5f);
            
			yield return null;
		}			
		
		private void Hit()
		{
			animation.Play("HitByFire");
			Invoke("Withstand", 0.25f);
		}
		
		private void Withstand()
		{
			animation.CrossFade("Withstand", 0.5f);
			shieldFire.enableEmission = true;
			// sparks1 and sparks2 use the legacy ParticleEmitter component, so they are toggled
			// through emit rather than enableEmission.
			sparks1.particleEmitter.emit = true;
			sparks2.particleEmitter.emit = true;
		}
		
		private void Lower()
		{
			animation.CrossFade("WoodenShieldLower", 0.5f);
			shieldFire.enableEmission = false;
			sparks1.particleEmitter.emit = false;
			sparks2.particleEmitter.emit = false;
		}
		
		private void StopFire()
		{
			shieldFire.enableEmission = false;
			shieldFireFront.enableEmission = false;
		}
		
		private void DestroyShield()
		{
			shieldFireFront.enableEmission = true;
			sparks1.particleEmitter.emit = false;
			sparks2.particleEmitter.emit = false;
			m_fadingSprite.FadeOut(0.75f, 0.5f);
			
			Invoke("StopFire", 0.5f);
			Invoke("Lower", 3f);
		}
    }
