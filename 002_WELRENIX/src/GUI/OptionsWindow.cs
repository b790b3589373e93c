/*
 * Switches an options screen between mode windows: one FadingWindow per mode, chosen by a
 * radio-button group whose checkbox ids are the mode names. Only the window named by StartingMode
 * is active after Awake, and ChangeMode hides the current one before activating and showing the
 * requested one. Showing the dialog starts two menu audio tracks; hiding it stops them and posts
 * OptionsWindowClosing with the active mode window.
 */
using WELRENIX.EventSystem;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Main;
using WELRENIX.Sound;
using System.Collections.Generic;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class OptionsWindow : DialogBase
	{
		public string StartingMode = "";

		public List<FadingWindow> ModeWindows = null;
		public RadioButtonCollection ModeSelector = null;

		private FadingWindow m_current = null;

        protected override void DoAwake()
        {
            base.DoAwake();
			if (ModeSelector != null)
			{
				ModeSelector.OnCheckedChanged = OnChangeMode;
			}
			// Windows other than StartingMode are deactivated with alpha 0, so a later ChangeMode
			// must reactivate them; if no name matches, no window is current.
			foreach(FadingWindow w in ModeWindows)
			{
				if (w.Name != StartingMode)
				{
					w.gameObject.SetActive(false);
					w.SetAlpha(0.0f);
				} else {
					w.Show();
					m_current = w;
				}
            }
		}

		protected override void StartShow()
		{
			base.StartShow();

			var audioList = new List<GameData.Serializables.SceneAudio>();
			// Two menu tracks at volume 1, differing in their boolean flag; SetMenuAudio(null) in
			// Hide turns them off.
			audioList.Add(new GameData.Serializables.SceneAudio("settings", 1.0f, false));
			audioList.Add(new GameData.Serializables.SceneAudio("retro_settings", 1.0f, true));

			SceneAudioManager.Instance.SetMenuAudio(audioList);
		}

		protected override void HideComplete()
		{
			base.HideComplete();
		}

		public void ChangeMode(string mode)
		{
			FadingWindow toShow = ModeWindows.Find(c => c.Name == mode);
			// An unknown mode name logs an error and leaves the current window shown.
			if(toShow == null)
			{
				Debugger.Log(Debugger.Severity.Error, "Trying to set the options menu to a mode that doesnt exist.");
				return;
			}

			if (m_current != null)
				m_current.Hide();

			m_current = toShow;
			m_current.gameObject.SetActive(true);
			m_current.Show();
		}

		private void OnChangeMode(WelrenixCheckbox box)
		{
			// The checkbox id is used as the mode name, so each checkbox's ID has to equal a mode
			// window's Name.
			ChangeMode(box.ID);
		}

		public override void Hide()
        {
            base.Hide();
            m_current.Hide();

			// Turn off the audio
			SceneAudioManager.Instance.SetMenuAudio(null);

			// Send an event that the options window is closed
			EventManager.Instance.Post(new OptionsWindowClosing(m_current));

			// to fix the popup close button issue
			// We find all BoxColliders on this window and nuke them.
			BoxCollider[] cols = GetComponentsInChildren<BoxCollider>();
			foreach (BoxCollider bc in cols)
			{
				GameObject.Destroy(bc);
			}

		}
	}
}
