using System;
using WELRENIX.Input;
using WELRENIX.Input.Keyboard;
using WELRENIX.EventSystem;
using WELRENIX.GUI.Windows.Events;

namespace WELRENIX.GUI
{
    /// <summary>
    /// A fading window that shows itself on start, closes on Escape or a CloseDialog message, and
    /// destroys its GameObject once hidden.
    /// </summary>
    public class DialogBase : FadingWindow
    {
        protected bool m_postEvents = true;    // specifies whether a dialogbase object should post its opening and closing as events or not

        private string callbackId;

        protected override void DoAwake()
        {
            base.DoAwake();
            // A fresh GUID per instance keeps this dialog's Escape entry and events apart from any
            // other open dialog.
            callbackId = System.Guid.NewGuid().ToString();
            InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler(callbackId, OnEscPressed);
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            EscHandler handler = InputManager.Instance.GetInputHandler<EscHandler>();
            // Removes the Escape entry wherever it stands, so a destroyed dialog does not leave a
            // callback behind.
            if (handler != null) handler.RemoveId(callbackId);
        }

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            GuiManager.Instance.AddHandler(GuiMessages.CloseDialog, OnCloseDialog);
            
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler(GuiMessages.CloseDialog, OnCloseDialog);
        }

        protected override void DoStart()
        {
            base.DoStart();
            StartShow();

            if( m_postEvents )
            {
                EventManager.Instance.Post(new DialogLaunched(callbackId));
            }
        }

        private void OnCloseDialog()
        {
            Hide();
        }

        public override void Hide()
        {
            base.Hide();
            // Removes this dialog's Escape entry, also when it is buried under another dialog's.
            InputManager.Instance.GetInputHandler<EscHandler>().RemoveId(callbackId);
            if( m_postEvents )
            {
                EventManager.Instance.Post(new DialogClosed(callbackId));
            }
            // Called again after base.Hide, so the fade-out starts even if the base call already
            // began it.
            StartHide();
        }

        protected override void HideComplete()
        {
            base.HideComplete();
            UnityEngine.Object.Destroy(gameObject);
        }


        private void OnEscPressed(string id)
        {
            if (id == callbackId)
            {
                EscPressed();
                // The Escape handler has already popped this entry, so the removal inside Hide
                // finds none.
                Hide();
            }
        }

        protected virtual void EscPressed()
        {

        }
    }
}
