#region Using Statements
using WELRENIX.Input;
using WELRENIX.EventSystem;
using UnityEngine;
#endregion

namespace WELRENIX.Main
{
    /// <summary>
    /// The collider is what lets the background receive click messages.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class WelrenixGround : WelrenixBase
    {
        #region Private Members
        /// <summary>
        /// Clicks are latched here and handled later in DoUpdate, so at most one background event
        /// is posted per frame.
        /// </summary>
        private bool Clicked { get; set; }
        private bool DoubleClicked { get; set; }
        #endregion

        #region Events - Delegates
        /// <summary>
        /// Responsible for the clicking button events
        /// </summary>
        private void OnClick()
        {
            // Indicate to process this click during DoLateUpdate()
            Clicked = true;
        }

        /// <summary>
        /// Responsible for the double click button events
        /// </summary>
        private void OnDoubleClick()
        {
            // Indicate to process this click during DoLateUpdate()
            DoubleClicked = true;
        }
        #endregion Events - Delegates

        #region Unity LifeCycles
        /// <summary>
        /// Used for LateUpdate() calls, has to be done one frame after Input manager
        /// </summary>
        protected override void DoUpdate()
        {
            // Only one action can be processed per frame, double click overrules a single click
            if (Clicked)
            {
                // The double-click flag is only acted on when the single-click flag is also set in
                // the same frame; on its own it is dropped by the reset.
                if (!DoubleClicked) DoClick();
                else DoDoubleClick();
            }

            // Reset the bools
            Clicked = DoubleClicked = false;
        }
        #endregion

        protected virtual void DoClick()
        {
            // The flag marks whether the click was a double click.
            EventManager.Instance.Post(new BackgroundClickedEvent(false));
        }

        protected virtual void DoDoubleClick()
        {
            EventManager.Instance.Post(new BackgroundClickedEvent(true));
        }
    }
}
