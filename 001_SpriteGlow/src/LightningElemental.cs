/*
 * Drives the lightning elemental's appearance, irate clip and capture sequence. Appear hands the
 * fade-in to a ClumsyParticleFader, and Irate just plays a clip. Taken plays the taken clip while
 * retuning all seven lightning systems to 0.3 s lifetimes. After 5.5 s it writes a second set of
 * lifetimes and rates.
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

public class LightningElemental : WelrenixAnimation
    {
        public ParticleSystem lightningIdle1;
        public ParticleSystem lightningIdle2;
        public ParticleSystem lightningIdle3;
        public ParticleSystem lightningIdle4;
        public ParticleSystem lightningIdle5;
        public ParticleSystem lightningIdle6;
        public ParticleSystem lightningIdle7;

        public ClumsyParticleFader m_fader;
 				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("lightning_elemental_appears", Appear);
            AddFunction("lightning_elemental_irate", Irate);
			AddFunction("lightning_elemental_taken", Taken);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Appear()
        {
			// The 2 s wait matches the last argument passed to Fade, so the coroutine ends along
			// with that span.
			m_fader.Fade(0f, 1f, 2f);
			yield return new WaitForSeconds(2f);
		}
		
		protected IEnumerator Irate()
        {
            animation.Play("LightningElementalIrate");
			yield return null;
		}
		
		private IEnumerator Taken()
        {
			animation.Play("LightningTaken");
			// Every system gets a 0.3 s lifetime; below, system 1 emits 10 per second and the rest
			// 5.
			lightningIdle1.startLifetime = 0.3f;
			lightningIdle2.startLifetime = 0.3f;
			lightningIdle3.startLifetime = 0.3f;
			lightningIdle4.startLifetime = 0.3f;
			lightningIdle5.startLifetime = 0.3f;
			lightningIdle6.startLifetime = 0.3f;
			lightningIdle7.startLifetime = 0.3f;
			
			lightningIdle1.emissionRate = 10;
			lightningIdle2.emissionRate = 5;
			lightningIdle3.emissionRate = 5;
			lightningIdle4.emissionRate = 5;
			lightningIdle5.emissionRate = 5;
			lightningIdle6.emissionRate = 5;
			lightningIdle7.emissionRate = 5;
			
			yield return new WaitForSeconds(5.5f);
			
			// The second set differs from the first only on systems 1 to 3. Lifetimes become 1.5 s
			// on system 1 and 0.4 s on system 3, and rates become 4 on system 1 and 50 on system
			// 2. The others keep 0.3 s and 5.
			lightningIdle1.startLifetime = 1.5f;
			lightningIdle2.startLifetime = 0.3f;
			lightningIdle3.startLifetime = 0.4f;
			lightningIdle4.startLifetime = 0.3f;
			lightningIdle5.startLifetime = 0.3f;
			lightningIdle6.startLifetime = 0.3f;
			lightningIdle7.startLifetime = 0.3f;
			
			lightningIdle1.emissionRate = 4;
			lightningIdle2.emissionRate = 50;
			lightningIdle3.emissionRate = 5;
			lightningIdle4.emissionRate = 5;
			lightningIdle5.emissionRate = 5;
			lightningIdle6.emissionRate = 5;
			lightningIdle7.emissionRate = 5;
		}
    }
