/*
 * Turns a click or a configured hot key into a GUI message, and can play a sound first. The
 * message is MessageType with Argument, MessageType alone when Argument is empty, or the object's
 * Name when no MessageType is set. After each handled click the handler ignores further clicks for
 * BufferTime seconds.
 */
using UnityEngine;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Sound;

namespace WELRENIX.GUI
{
    [AddComponentMenu("WELRENIX/Gui/Common/ClickHandler")]
    public class ClickHandler : WelrenixBase 
	{
        public string MessageType = string.Empty;
        public string Argument = string.Empty;
        public string SoundFileName = string.Empty;
        public string HotKeyCommand = string.Empty;
        public string ToolTip = string.Empty;
		/// <summary>
		/// Seconds the handler stays disabled after a click; zero or less leaves it enabled.
		/// </summary>
		public float BufferTime = 1.00f;
		public bool Disabled = false;

		protected override void DoAwake()
		{
			base.DoAwake();
			// Empty means no hot key, and DoDestroy removes the handler under the same test.
			if (HotKeyCommand != string.Empty)
			{
				KeyConfig.Instance.AddHandler(HotKeyCommand, OnKeyPressed);
			}
		}
		protected override void DoDestroy()
		{
			base.DoDestroy();
			if (HotKeyCommand != string.Empty)
				KeyConfig.Instance.RemoveHandler(HotKeyCommand);
		}
		private void OnKeyPressed(string action, KeyCode key)
		{
			OnClick();
		}

		protected virtual void OnClick()
        {
			if (Disabled) return;

			// Play the sound clip -- see SoundManager::LoadClip
			if (!string.IsNullOrEmpty(SoundFileName))
			{
				// A clip that is already loaded is reused. Otherwise it is loaded, and it plays
				// only if loading returns a clip that reports it is loaded.
				bool IsAlreadyLoaded = SoundManager.Instance.isClipAlreadyLoaded(SoundFileName);

				ISoundClip clip = null;
				if (IsAlreadyLoaded)
				{
					clip = SoundManager.Instance.GetLoadedClip(SoundFileName);
					clip.PlayOneShot();
				}
				else
				{
					clip = SoundManager.Instance.LoadClip(SoundFileName);
					if (clip != null && clip.isLoaded)
					{
						clip.PlayOneShot();
					}
				}
			}

			// Send the message type with its argument if one is set.  Without a message type
			// the button's name is posted.

			if (MessageType != string.Empty && Argument == string.Empty)
			{
				GuiManager.Instance.Post(MessageType);
			}
			else if (MessageType != string.Empty && Argument != string.Empty)
			{
				GuiManager.Instance.Post(MessageType, Argument);
			}
			else
			{
				GuiManager.Instance.Post(Name);
			}

			//Disables buttons after clicking
			if (BufferTime > 0.0f) {
				Disabled = true;
				// Unity calls Reset by name after BufferTime seconds, which clears Disabled, even
				// if Disabled was set from elsewhere in the meantime.
				Invoke ("Reset", BufferTime);
			}
		}

		void Reset ()
		{
			Disabled = false;
		}

        protected virtual void OnTooltip(bool OnShow)
        {
            // An empty ToolTip sends neither show nor hide.
            if (ToolTip == string.Empty)
                return;

            if (OnShow)
                GuiManager.Instance.GuiInterface.ShowTooltip(ToolTip);
            else
                GuiManager.Instance.GuiInterface.HideTooltip();
        }
    }
}
