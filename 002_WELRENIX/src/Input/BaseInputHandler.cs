/*
 * A base for input handlers that registers each one with InputManager on awake and removes it on
 * destroy, so InputManager.GetInputHandler can find it while it lives.
 */
using UnityEngine;
using WELRENIX.Main;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;

namespace WELRENIX.Input
{
    public abstract class BaseInputHandler : WelrenixBase, IInputHandler
    {
        #region Public Interface
        /// <summary>
        /// A plain flag that this class never reads, left for the code that uses the handler.
        /// </summary>
        public bool InputBlocked { get; set; }
        #endregion Public Interface

        #region Unity Methods
        protected override void DoAwake()
        {
            InputManager.Instance.AddInputHandler(this);
        }

        protected override void DoDestroy()
        {
            InputManager.Instance.RemoveInputHandler(this);
        }
        #endregion Unity Methods
    }
}
