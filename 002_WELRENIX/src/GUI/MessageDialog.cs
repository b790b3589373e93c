/*
 * Shows a general dialog with a title, a message and up to three buttons whose labels and
 * visibility come from a DialogType preset. A button runs the handler set for it and then hides
 * the dialog; with no handler, the type decides whether the button hides it. Button 3 runs the
 * same path and handler as button 2. PauseActions can hold the action queue while the dialog is
 * open and releases it when the dialog is destroyed.
 */
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Input;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class MessageDialog : DialogBase
	{
		public enum DialogType
		{
			YesNo,
			Ok,
			Continue,
			OkCancel,
			PreviousNext
		}

		public WelrenixLabel Title = null;
		public WelrenixLabel Message = null;
        public WelrenixButton Button1Object = null;
        public WelrenixButton Button2Object = null;
        public WelrenixButton Button3Object = null;
        public GameObject CloseButton = null;
        public GameObject BackgroundTransparency = null;

        /// <summary>
        /// Only buttons 1 and 2 have settable handlers; button 3 uses the button 2 handler.
        /// </summary>
        private Callback OnButton1Handler;
		private Callback OnButton2Handler;
        /// <summary>
        /// Set by PauseActions so DoDestroy knows to post the matching ActionCompletedEvent.
        /// </summary>
        private bool m_pauseActions = false;

		DialogType m_type;

        protected override void DoAwake()
        {
            base.DoAwake();
            // All label, button and object fields must be assigned before Awake; the dialog starts
            // with empty text, the background shown and the close button visible.
            Button1Object.OnClickHandler = Button1Pressed;
            Button2Object.OnClickHandler = Button2Pressed;
            Button3Object.OnClickHandler = Button2Pressed;
            SetTitle("");
            SetMessage("");
            SetBGTransparencyVisible(true);
            SetCloseButtonVisible(true);
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();
            if(m_pauseActions) EventManager.Instance.PostImmediately(new ActionCompletedEvent());
            Title = null;
            Message = null;
            Button1Object = null;
            Button2Object = null;
            Button3Object = null;
            CloseButton = null;
            BackgroundTransparency = null;
            OnButton1Handler = null;
            OnButton2Handler = null;
        }

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            // Any CloseGenericDialog message hides this dialog.
            GuiManager.Instance.AddHandler(GuiMessages.CloseGenericDialog, Hide);
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler(GuiMessages.CloseGenericDialog, Hide);
        }

		public void SetTitle(string title)
        {
            Title.Text = title;
        }

        public void SetMessage(string message)
        {
            Message.Text = message;
        }

		public void SetButton1Text(string text)
        {
            Button1Object.Text = text;
        }

		public void SetButton2Text(string text)
        {
            Button2Object.Text = text;
        }

		public void SetButton3Text(string text)
		{
			Button3Object.Text = text;
		}


		public void SetBGTransparencyVisible(bool on)
		{
			BackgroundTransparency.SetActive(on);
		}

		public void SetCloseButtonVisible(bool on)
		{
			CloseButton.SetActive(on);
		}

		public void SetType(string type)
		{
			// Matching is case-insensitive; "Ok" and any text not listed fall through to the Ok
			// preset, so "OK", "ok" and an unknown name all give a single OK button.
			switch (type.ToLower())
			{
				case "yesno":
					SetType(DialogType.YesNo);
					break;
				case "continue":
					SetType(DialogType.Continue);
					break;
				case "okcancel":
					SetType(DialogType.OkCancel);
					break;
				case "previousnext":
					SetType(DialogType.PreviousNext);
					break;
				default:
					SetType(DialogType.Ok);
					break;
			}
		}

		public void SetType(DialogType type)
		{
			m_type = type;

			// Ok and Continue hide buttons 1 and 2 and label button 3; the two-button types label
			// buttons 1 and 2 and hide button 3.
			switch (m_type)
			{
				case DialogType.YesNo:
					Button1Object.Text = "NO";
					Button2Object.Text = "YES";
					Button3Object.gameObject.SetActive(false);
					break;
				case DialogType.Ok:
					Button1Object.gameObject.SetActive(false);
					Button2Object.gameObject.SetActive(false);
					Button3Object.Text = "OK";
					break;
				case DialogType.OkCancel:
					Button1Object.Text = "CANCEL";
					Button2Object.Text = "OK";
					Button3Object.gameObject.SetActive(false);
					break;
				case DialogType.PreviousNext:
					Button1Object.Text = "PREVIOUS";
					Button2Object.Text = "NEXT";
					Button3Object.gameObject.SetActive(false);
					break;
				case DialogType.Continue:
					Button1Object.gameObject.SetActive(false);
					Button2Object.gameObject.SetActive(false);
					Button3Object.Text = "CONTINUE";
					break;
			}
		}

		public void SetButton1Hander(Callback handler)
		{
			OnButton1Handler = handler;
		}

		public void SetButton2Hander(Callback handler)
		{
			OnButton2Handler = handler;
		}

		void Button1Pressed()
		{
			if(OnButton1Handler != null)
			{
				var temp = OnButton1Handler;
				if(temp != null){
					temp();
					temp = null;
				    Hide();
				    return;
				}
			}

			// With no handler, button 1 closes only OkCancel and YesNo dialogs; for other types it
			// does nothing.
			if(m_type == DialogType.OkCancel || m_type == DialogType.YesNo)
			{
				Hide();
			}
		}

		void Button2Pressed()
		{
			if(OnButton2Handler != null)
			{
				var temp = OnButton2Handler;
				if(temp != null){
					temp();
					temp = null;
				    Hide();
				    return;
				}
			}

            // With no handler, button 2 and button 3 always close the dialog.
            Hide();
		}

        public void PauseActions()
        {
            m_pauseActions = true;
            // A delay of -1 is posted at once, and the flag makes DoDestroy post
            // ActionCompletedEvent so the wait is ended when the dialog goes away.
            EventManager.Instance.PostImmediately(new ActionDelayRequest(-1f));
        }
	}
}
