/*
 * Fires a short lightning burst on the "strike" trigger. Strike switches on this object's particle
 * system, the flash and first effect systems, and three legacy ParticleEmitter objects. It then
 * schedules StopStrike by name 0.3 s later, and StopStrike switches each of these off again.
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

public class LightningStrike : WelrenixAnimation
    {
		public ParticleSystem flash;
		public ParticleSystem lightningFX_1;

		public GameObject lightningFX_2;
		public GameObject lightningFX_3;
		public GameObject lightningFX_4;
 				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("strike", Strike);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Strike()
        {
			// particleSystem is the ParticleSystem on this GameObject, separate from the flash and
			// lightningFX_1 fields.
			particleSystem.enableEmission = true;
			flash.particleSystem.enableEmission = true;
			lightningFX_1.particleSystem.enableEmission = true;
			
			lightningFX_2.particleEmitter.emit = true;
			lightningFX_3.particleEmitter.emit = true;
			lightningFX_4.particleEmitter.emit = true;
			
			// Each strike schedules its own StopStrike, so a second strike within 0.3 s is cut
			// short by the first one's pending call.
			Invoke("StopStrike", 0.3f);
			
			yield return null;
		}
		
		private void StopStrike()
		{
			particleSystem.enableEmission = false;
			flash.particleSystem.enableEmission = false;
			lightningFX_1.particleSystem.enableEmission = false;
			
			lightningFX_2.particleEmitter.emit = false;
			lightningFX_3.particleEmitter.emit = false;
			lightningFX_4.particleEmitter.emit = false;
		}
    }
