//  //////////////////////////////////////////////
//  BaseTransition.cs    
//  Created: 6/18/2013
//  Description: Base Transition class. A template that can be used to implement ITransition.
//  //////////////////////////////////////////////

using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.TransitionSystem
{
    /// <summary>
    /// Base for transitions that survive scene loads and tell registered handlers when they finish;
    /// subclasses implement Intro, Outro and Destroy and decide when to call NotifyHandlers.
    /// </summary>
    public abstract class BaseTransition : WelrenixBase, ITransition
    {
        public abstract void Intro();
        
        public abstract void Outro();

        public abstract void Destroy();
        
        #region Transition Members
        
        public string Target
        {
            get;
            set;
        }
        #endregion

        #region WelrenixBase Overrides
        
        /// <summary>
        /// Keeps the transition's game object when a new scene loads, so a transition begun in one
        /// scene can finish in the next.
        /// </summary>
        protected override void DoAwake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        #endregion

        /// <summary>
        /// Multicast delegate holding the listeners; it is null until the first AddDelegate, and
        /// removing the last handler makes it null again.
        /// </summary>
        private TransitionStateHandler m_handlers = null;

        #region IStateEvent Members
        public void AddDelegate(TransitionStateHandler handler)
        {
            m_handlers += handler;
        }

        public void RemoveDelegate(TransitionStateHandler handler)
        {
            m_handlers -= handler;
        }
        #endregion

        /// <summary>
        /// Passes this transition to every registered handler, and does nothing when none are
        /// registered.
        /// </summary>
        protected void NotifyHandlers()
        {
            if(m_handlers != null)
            {
                m_handlers(this);
            }
        }
    }   
}
