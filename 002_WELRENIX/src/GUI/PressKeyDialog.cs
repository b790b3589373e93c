/*
 * Waits for one key press while shown, hands the key to a callback and hides itself, as used for
 * capturing a key from the player. Setup sets the prompt text, callback and an optional list of
 * keys to pass over. OnGUI reads Unity key events and keeps the last key handled so the same key
 * is not taken twice in a row.
 */
using WELRENIX.GUI.Objects;
using WELRENIX.Main;
using System.Collections.Generic;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class PressKeyDialog : DialogBase
    {
        public Callback<KeyCode> OnKeyPressedHandler = null;
        public WelrenixLabel Command = null;
		public string OnClickSound = string.Empty;

        /// <summary>
        /// Kept across Setup calls that pass no list, so an earlier ignore list stays in force.
        /// </summary>
        private List<KeyCode> m_ignoreList = null;
        private KeyCode m_handledKey = KeyCode.None;

        protected override void DoAwake()
        {
            // Set before the base Awake runs.
            m_postEvents = false;
            base.DoAwake();
        }

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            GuiManager.Instance.AddHandler(GuiMessages.CloseGenericDialog, OnCloseGeneric);
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler(GuiMessages.CloseGenericDialog, OnCloseGeneric);
        }

        private void OnCloseGeneric()
        {
            Hide();
        }

        public void Setup(string CommandText, Callback<KeyCode> handler, List<KeyCode> ignore = null)
        {
            if(ignore != null) {
                m_ignoreList = ignore;
            } // if has ignore list

            Command.Text = CommandText;
            OnKeyPressedHandler = handler;
            // A reopened dialog takes the key it captured last time again.
            m_handledKey = KeyCode.None;
        }

        /// <summary>
        /// OnGUI can be called several times for one press, such as for key down and key up, so a
        /// key equal to the last one handled is skipped.
        /// </summary>
        public void OnGUI()
        {
            if(m_state == WindowState.Showing)
            {
                Event e = Event.current;
  
                if (e.isKey && e.keyCode != KeyCode.None)
                { 
                    if(m_handledKey == e.keyCode)
                        return;
                    // The key is recorded before the ignore check, so a repeated ignored key is
                    // also skipped at the check above.
                    m_handledKey = e.keyCode;

                    if (m_ignoreList != null)
					{
						if (m_ignoreList.Contains(e.keyCode))
						{
							return;
						}
					}

					if (!string.IsNullOrEmpty(OnClickSound))
					{
						// The click sound is loaded on first use if the sound manager does not
						// have it yet.
						if (!WELRENIX.Sound.SoundManager.Instance.isClipAlreadyLoaded(OnClickSound))
							WELRENIX.Sound.SoundManager.Instance.LoadClip(OnClickSound);
						WELRENIX.Sound.SoundManager.Instance.Play(OnClickSound);
					}

                    // The callback runs before the dialog hides, and only for a key not in the
                    // ignore list.
                    OnKeyPressedHandler(e.keyCode);
                    Hide();
                } // if key is pressed
            } // if is showing
        } // OnGUI
    } // class PressKeyDialog
}
