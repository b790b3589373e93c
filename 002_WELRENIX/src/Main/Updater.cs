//  //////////////////////////////////////////////
//  WelrenixUpdater.cs    
//  Created: 7/6/2013
//  Description: Updater whose sole purpose is to call DoUpdate on anything hooked up 
//  to its delegate.
//  //////////////////////////////////////////////

using System;

namespace WELRENIX.Main
{   
    /// <summary>
    /// A single persistent object that passes its Update on to registered delegates, for code that
    /// has no Update of its own.
    /// </summary>
    public class Updater : WelrenixBase   
    {
        #region Update Delegate
        public delegate void UpdateDelegate();
        #endregion

        private UpdateDelegate OnUpdate;

        private static Updater m_instance = null;

        #region Instance Property
        public static Updater Instance
        {
            get
            {
                if(m_instance == null)
                {
                    // Created on first access and kept across scene loads.
                    m_instance = WelrenixBase.CreateInstance<Updater>();
                    DontDestroyOnLoad(m_instance.gameObject);
                }
                return m_instance;
            }
        }
        #endregion

        /// <summary>
        /// Adds an action to the updater
        /// </summary>
        /// <param name="updateDelegate">The action to perform on the update command</param>
        public void AddDelegate(UpdateDelegate updateDelegate)
        {
            // Adding the same delegate twice makes it run twice per frame.
            OnUpdate += updateDelegate;
        }

        /// <summary>
        /// Removes an action from the updater
        /// </summary>
        /// <param name="updateDelegate">The action(s) to stop performing</param>
        public void RemoveDelegate(UpdateDelegate updateDelegate)
        {
            OnUpdate -= updateDelegate;
        }

        #region WelrenixBase Overrides
        /// <summary>
        /// @brief Runs all actions upon this. The update loop
        /// </summary>
        protected override void DoUpdate()
        {
            if(OnUpdate != null)
            {
                // A delegate that throws stops the delegates after it from running that frame.
                OnUpdate();
            }
        }

        protected override void DoDestroy()
        {
            // Clears the delegates so subscribers are not kept alive after this object is
            // destroyed.
            OnUpdate = null;
        }
        #endregion
    }
}
