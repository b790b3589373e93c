/*
 * Lets the player pick a difficulty and whether to play the tutorial before starting a new game.
 * Checking a difficulty box shows that level's message, records the level and enables OK; OK
 * passes the level name and tutorial flag to the callback set by SetOnNewGameCallback and then
 * hides the dialog. Cancel just hides it.
 */
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Main;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class NewGameDialog : DialogBase
	{
		public WelrenixLabel Title = null;
		public WelrenixLabel Message = null;
		public WelrenixButton OkButton = null;
		public WelrenixButton CancelButton = null;
		public WelrenixCheckbox EasyCheckbox = null;
		public string EasyMessage = string.Empty;
		public WelrenixCheckbox MedCheckbox = null;
		public string MedMessage = string.Empty;
		public WelrenixCheckbox HardCheckbox = null;
		public string HardMessage = string.Empty;
		public WelrenixCheckbox TutorialCheckbox = null;
		public bool TutorialActive = true;

		/// <summary>
		/// Holds "Easy", "Medium" or "Hard" once a box is checked; OK stays disabled until then.
		/// </summary>
		string m_difficulty = "notset";
		Callback<string, bool> m_onNewGameCallback;

		protected override void DoAwake()
		{
			base.DoAwake();
			Message.Text = "";
			// OK starts disabled and only a difficulty check enables it.
			OkButton.Mode = WelrenixButton.ButtonMode.Disabled;
			OkButton.OnClickHandler = OnOkClicked;
			CancelButton.OnClickHandler = OnCancelClicked;
			EasyCheckbox.OnCheckedHandler = OnEasyChecked;
			MedCheckbox.OnCheckedHandler = OnMedChecked;
			HardCheckbox.OnCheckedHandler = OnHardChecked;
			TutorialCheckbox.OnCheckedHandler = OnTutorialChecked;
			// The handlers are attached before these defaults are set, so the tutorial starts on
			// and Medium starts checked.
			TutorialCheckbox.IsChecked = true;
            MedCheckbox.IsChecked = true;
		}

		private void OnTutorialChecked(bool isChecked)
		{
			if (isChecked)
				TutorialActive = true;
			else
				TutorialActive = false;

		}

		public void SetOnNewGameCallback(Callback<string, bool> callback)
		{
			m_onNewGameCallback = callback;
		}

		void OnOkClicked()
		{
			if(m_onNewGameCallback == null)
			{
				// Without a callback the click only logs an error, and the dialog stays open.
				Debugger.LogFormat(Debugger.Severity.Error, "You have to call SetOnNewGameCallback for this dialog to function");
			}
			else
			{
				// Both buttons are disabled before the callback runs, so a second click cannot
				// start another game or cancel while the dialog hides.
				OkButton.Mode = WelrenixButton.ButtonMode.Disabled;
				CancelButton.Mode = WelrenixButton.ButtonMode.Disabled;
                m_onNewGameCallback(m_difficulty, TutorialActive);
                Hide();
			}
		}

		void OnCancelClicked()
		{
			OkButton.Mode = WelrenixButton.ButtonMode.Disabled;
			CancelButton.Mode = WelrenixButton.ButtonMode.Disabled;
			Hide();		
		}

		void OnEasyChecked(bool isChecked)
		{
			// Unchecking does nothing; the last difficulty checked is the one sent.
			if(isChecked)
			{
			    Message.Text = EasyMessage;
				m_difficulty = "Easy";
				OkButton.Mode = WelrenixButton.ButtonMode.Enabled;
			}
		}
		
		void OnMedChecked(bool isChecked)
		{
			if(isChecked)
			{
			    Message.Text = MedMessage;
				m_difficulty = "Medium";
				OkButton.Mode = WelrenixButton.ButtonMode.Enabled;
			}			
		}
		
		void OnHardChecked(bool isChecked)
		{
			if(isChecked)
			{
			    Message.Text = HardMessage;
				m_difficulty = "Hard";
				OkButton.Mode = WelrenixButton.ButtonMode.Enabled;
			}						
		}
	}
}
