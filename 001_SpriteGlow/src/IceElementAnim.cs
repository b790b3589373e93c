/*
 * Drives the ice elemental's legacy Animation clips from two named triggers that DoStart registers
 * with AddFunction. IrateIce plays the irate clip and then returns to the idle loop.
 * IceElementalTaken starts the taken clip and ends on the next frame.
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


public class IceElementAnim : WelrenixAnimation
    {
        public ParticleSystem idleIce_1;
        public ParticleSystem idleIce_2;
        public ParticleSystem idleIce_3;
        public GameObject iceObject;
 				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("ice_elemental_irate", IrateIce);
            AddFunction("ice_elemental_taken", IceElementalTaken);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator IrateIce()
        {
            animation.Play("IceElementalIrate");
			// The 1.5 s wait lets the irate clip play before the 0.5 s blend back to idle starts,
			// so idle is fully in about 2 s after the trigger.
			yield return new WaitForSeconds(1.5f);
			animation.CrossFade("IceElementalIdle", 0.5f);
		}
		
		protected IEnumerator IceElementalTaken()
        {
            animation.Play("IceElementTaken");
			yield return null;
		}			
    }
