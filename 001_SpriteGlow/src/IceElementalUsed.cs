/*
 * Switches ice particle systems and the object's default clip on a "freeze" trigger. Freeze is the
 * only method DoStart registers. It turns on emitters 1 and 3 with a 1 s lifetime, plays the
 * default clip, and schedules FreezeLake by name to turn them off one second later.
 * IceElementalTaken reuses IrateIce, which sets the same two emitters to 0.3 s lifetimes and also
 * enables emitter 2.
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

public class IceElementalUsed : WelrenixAnimation
    {
        public ParticleSystem idleIce_1;
        public ParticleSystem idleIce_2;
        public ParticleSystem idleIce_3;
 				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("freeze", Freeze);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Freeze()
        {
			idleIce_1.enableEmission = true;
			idleIce_3.enableEmission = true;
			idleIce_1.startLifetime = 1f;
			idleIce_3.startLifetime = 1f;
			idleIce_1.emissionRate = 12;
			idleIce_3.emissionRate = 16;
			animation.Play();
			// Invoke finds the method by its string name, so renaming FreezeLake means emission is
			// never switched off, with no compile error.
			Invoke("FreezeLake", 1f);
			yield return null;
		}
		
		protected IEnumerator IceElementalTaken()
        {
			// IrateIce is a plain method, so its particle settings apply in this frame, before the
			// taken clip starts.
			IrateIce();
			animation.Play("IceElementTaken");
			yield return null;
		}			
		
		private void IrateIce()
		{
			idleIce_1.enableEmission = true;
			
			idleIce_1.startLifetime = 0.3f;
			idleIce_1.emissionRate = 12;
			
			idleIce_2.enableEmission = true;
			
			idleIce_3.enableEmission = true;
			idleIce_3.startLifetime = 0.3f;
			idleIce_3.emissionRate = 16;			
			
		}
		
		private void FreezeLake()
		{
			idleIce_1.enableEmission = false;
			idleIce_3.enableEmission = false;
		}
    }
