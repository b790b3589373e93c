/*
 * A reusable notification box with a title, a message and one OK button. Show sets the texts,
 * stores an optional OK callback, pushes an Escape entry under the fixed id "NotifierDialog" and
 * fades the dialog in. OK runs the callback and then hides the dialog. Escape hides it through the
 * entry that Show pushed.
 */
using WELRENIX.Input;
using WELRENIX.Input.Keyboard;
using WELRENIX.GUI.Objects;
using WELRENIX.Sound;
using UnityEngine;

namespace WELRENIX.GUI
{
    public class NotifierDialog : FadingWindow
    {
        #region Members
        public WelrenixLabel Title = null;
        public WelrenixLabel Message = null;
        public WelrenixButton OkButton = null;
        public GameObject BackgroundTransparency = null;

        private Callback m_onOkCallback = null;
        #endregion Members

        #region Unity Methods
        protected override void DoAwake()
        {
            base.DoAwake();

            SetTitle("");
            SetMessage("");

            SetBGTransparencyVisible(true);

            OkButton.OnClickHandler = OnOkClicked;

            // Clears the texts and starts hidden, so the dialog only appears through one of the
            // Show overloads.
            Hide();
        }
        #endregion Unity Methods

        #region Public Interface
        public void Show(string title, string message)
        {
            Show(title, message, string.Empty, null);
            base.Show();
        }

        private void OnEscPressed( string obj )
        {
            // The Escape handler pops this entry before calling here, so Hide's PopIfLastId
            // removes only a further same-id entry that sits on top.
            Hide();
        }

        public void Show(string title, string message, string okText)
        {
            Show(title, message, okText, null);
            base.Show();
        }

        public void Show(string title, string message, string okText, Callback OkHandler)
        {
            SetTitle(title);
            SetMessage(message);

            // An empty okText keeps the button's current label.
            if (okText != string.Empty)
                SetOkButtonText(okText);

            // A null handler clears the previous callback, so an older OK action cannot fire again.
            SetOkButtonHandler(OkHandler);

            InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler("NotifierDialog", OnEscPressed);

            base.Show();
        }

        public override void Hide()
        {
            EscHandler handler = InputManager.Instance.GetInputHandler<EscHandler>();
            // PopIfLastId leaves the entry in place when another handler sits above it, so a
            // dialog opened over this one keeps its Escape entry.
            if (handler != null) handler.PopIfLastId("NotifierDialog");

            base.Hide();
        }

        public void SetTitle(string title)
        {
            Title.Text = title;
        }

        public void SetMessage(string message)
        {
            Message.Text = message;
        }

        public void SetOkButtonText(string text)
        {
            OkButton.Text = text;
        }

        public void SetBGTransparencyVisible(bool on)
        {
            BackgroundTransparency.SetActive(on);
        }

        public void SetOkButtonHandler(Callback handler)
        {
            m_onOkCallback = handler;
        }

        #endregion Public Interface

        private void OnOkClicked()
        {
            // The callback runs before the hide starts. It stays stored until the next Show
            // replaces or clears it.
            if(m_onOkCallback != null)
                m_onOkCallback();

            Hide();
        }
    }
}
