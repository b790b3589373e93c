/*
 * Times a staff shot at the behemoth from this object's default clip. The blast sound plays at 2.5
 * s. At 4 s the hurt sound plays and the behemoth blends into its flinch clip over 0.2 s. At 5 s
 * it blends back into its idle loop over 1.5 s.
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

public class ShootBehemothStaff : WelrenixAnimation
    {
		public GameObject behemoth;
		
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("ShootStaffAtBehemoth", ShootIt);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator ShootIt()
        {
			animation.Play();
			yield return new WaitForSeconds(2.5f);
			
			SoundManager.Instance.Play("staff_blast");
			
			yield return new WaitForSeconds(1.5f);
			
			SoundManager.Instance.Play("behemoth_hurt_3");
			
			behemoth.animation.CrossFade("Flinch_1", 0.2f);
			
			yield return new WaitForSeconds(1);
			behemoth.animation.CrossFade("BehemothIdleLoop", 1.5f);
		}
    }
