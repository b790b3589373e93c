/*
 * Plays a log dropping and can fade it out and deactivate it. If the saved state
 * "statue_king_busted" holds "yes", the object is deactivated as soon as it starts.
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

public class LogDrop : WelrenixAnimation
    {
        public FadingSprite m_fader;
 				
        #region Setup
        protected override void DoStart()
        {
            base.DoStart();
			
			GlobalState state = SaveSystem.Instance.GetGlobalState("statue_king_busted");
			
			if(state != null && state.Value == "yes")
			{
				// DoStart keeps running after this, so both triggers are still registered on the
				// inactive object.
				gameObject.SetActive(false);
			}
			
            AddFunction("log_drop", DropIt);
			AddFunction("log_hide", HideIt);
        }

        public override void Stop()
        {
        }
        #endregion
		
		protected IEnumerator DropIt()
        {
			animation.Play();
			yield return null;
		}
		
		protected IEnumerator HideIt()
        {
			// The wait matches the argument given to FadeOut, so the object is deactivated once
			// that span has passed.
			m_fader.FadeOut(1f);			
			yield return new WaitForSeconds(1f);
			gameObject.SetActive(false);
		}
    }
