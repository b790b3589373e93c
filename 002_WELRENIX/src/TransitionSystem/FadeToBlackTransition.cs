//  //////////////////////////////////////////////
//  FadeToBlackTransition.cs    
//  Created: 6/18/2013
//  Description: FadeToBlack transition. A Transition that makes the screen go black.
//  //////////////////////////////////////////////


using UnityEngine;

using WELRENIX.PostProcess;

namespace WELRENIX.TransitionSystem
{
    /// <summary>
    /// Runs a one-second fade to black on Intro and a fade from black on Outro, and notifies
    /// handlers once when each fade finishes.
    /// </summary>
    public class FadeToBlackTransition : BaseTransition
    {
        private IEffect CurrentEffect { get; set; }
        private bool m_notified = false;
        #region WelrenixBase Overrides
        protected override void DoAwake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        #endregion

        #region BaseTransition Members

        /// <summary>
        /// Resetting the flag lets DoUpdate notify the handlers again for this new fade.
        /// </summary>
        public override void Intro()
        {
            CurrentEffect = new FadeToBlack(1.0f);
            CurrentEffect.Activate();
            m_notified = false;
        }

        public override void Outro()
        {
            CurrentEffect = new FadeFromBlack(1.0f);
            CurrentEffect.Activate();
            m_notified = false;
        }

        /// <summary>
        /// Intro or Outro must run first, since only they set CurrentEffect. Each update advances
        /// the effect until it reports done. After that, every update calls Deactivate, but
        /// handlers are notified only on the first of those updates.
        /// </summary>
        protected override void DoUpdate()
        {
            if(!CurrentEffect.isDone)
            {
                CurrentEffect.Update();
            }
            else
            {
                CurrentEffect.Deactivate();

                if(!m_notified)
                {
                    m_notified = true;
                    NotifyHandlers();
                }
            }
        }

        /// <summary>
        /// Clears the effect and destroys the game object; the one-argument Destroy call goes to
        /// Unity's Object.Destroy, not to this override.
        /// </summary>
        public override void Destroy()
        {
            CurrentEffect = null;
            Destroy(this.gameObject);
        }
        #endregion
    }
}
