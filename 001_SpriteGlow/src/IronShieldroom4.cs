/*
 * A shorter shield sequence with one "raise" trigger: the raise clip plays at half speed, and two
 * seconds later Lower, called by name through Invoke, blends into the lowering clip over 0.5 s.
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

public class IronShieldroom4 : WelrenixAnimation
    {
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
            AddFunction("raise", Raise);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator Raise()
        {
            animation["WoodenShield"].speed = 0.5f;
            animation.Play("WoodenShield");
			Invoke("Lower", 2f);
			yield return null;
		}
		
		private void Lower()
		{
			animation.CrossFade("WoodenShieldLower", 0.5f);
		}
    }
