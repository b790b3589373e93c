/*
 * Binds the settings screen's checkboxes, sliders, resolution list and key-change boxes to
 * SettingsManager entries. On awake it wires every widget callback and copies saved values into
 * the widgets. While m_initializing stays true, until the show transition completes, the handlers
 * record values without enabling Save. After that, edits enable Save and preview volume through
 * the menu music and click sound, and Save or Default writes and persists settings, reloads key
 * bindings and applies volumes and resolution.
 */
using System;
using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Input;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.Sound;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class SettingsWindow : FadingWindow
	{
		#region Member Variables ------------------------------------------------------------------
		
		public WelrenixCheckbox RetroAudio = null;
		public WelrenixCheckbox RetroText = null;
		public WelrenixCheckbox RetroGraphics = null;
		public WelrenixCheckbox ScreenType = null;
		public WelrenixSlider MusicVolume = null;
		public WelrenixSlider SoundEffectsVolume = null;
		public WelrenixPopList Resolution = null;
		
		public WelrenixButton SaveButton = null;
		public WelrenixButton DefaultButton = null;
		
		public List<WelrenixKeyChangeBox> KeyMappings = null;
        public NotifierDialog NotifyDialog = null;
		
		/// <summary>
		/// Pending resolution and fullscreen mode; the resolution and screen-type handlers fill
		/// these and UpdateResolution applies them.
		/// </summary>
		private int m_screenWidth = 1920;
		private int m_screenHeight = 1080;
		/// <summary>
		/// True from DoAwake until ShowComplete; handlers check it so values loaded by
		/// UpdateSettings don't count as user edits.
		/// </summary>
		private bool m_initializing = true;
		private bool m_isFullScreen = true;
		
		/// <summary>
		/// Set when retro audio is toggled after initialization; SaveSettings then reselects the
		/// menu track.
		/// </summary>
		private bool   m_musicTypeChanged = false;
		private ISoundClip m_music = null;
		private ISoundClip m_sfx = null;
		
		/// <summary>
		/// Box waiting for a key from the press-key dialog; OnSetKey writes to it.
		/// </summary>
		private WelrenixKeyChangeBox m_currentBox = null;
		#endregion Member Variables

		#region Base Overrides -------------------------------------------------------------------
		
        /// <summary>
        /// Handlers are wired before SetupFromSave, so any notifications raised while it loads
        /// saved values arrive with m_initializing true and leave Save disabled.
        /// </summary>
        protected override void DoAwake()
        {
            base.DoAwake();
            SetSaveEnabled(false);
			m_initializing = true;
			
            RetroAudio.OnCheckedHandler = OnRetroAudioChanged;
			RetroText.OnCheckedHandler = OnRetroTextChanged;
			RetroGraphics.OnCheckedHandler = OnRetroGraphicsChanged;
			ScreenType.OnCheckedHandler = OnScreenTypeChanged;
			MusicVolume.OnValueChanged  = OnMusicChanged;
			SoundEffectsVolume.OnValueChanged = OnSfxChanged;
			Resolution.OnSelectionChanged = OnResolutionChanged;

			SaveButton.OnClickHandler   = OnSaveClicked;
			DefaultButton.OnClickHandler = OnDefaultClicked;
			
			foreach(WelrenixKeyChangeBox box in KeyMappings)
			{
				box.OnClicked = OnKeyChangeClicked;
				box.Reset();
			}
			
			SetupFromSave();
		}
		#endregion Base Overrides
		
		#region Member Functions -------------------------------------------------------------------
		
		/// <summary>
		/// Releases the click effect loaded by ShowComplete; it is fetched again on the next show.
		/// </summary>
		protected override void HideComplete()
		{
			base.HideComplete();
			m_sfx.Stop();
			m_sfx.Unload();
		}
		
		protected override void ShowComplete()
		{
			base.ShowComplete();
			// Cleared first so later widget changes count as user edits.
			m_initializing = false;
			
			ResetMusicType();
			
			// 0.0 => 1.0 volume for the next object is immediate
			float curModifier = m_music.Volume*m_music.VolumeModifier;
			m_music.Volume = 1.0f;
			m_music.VolumeModifier = curModifier;
			
			// Now perform the fade on the volume of this object to whatever the SliderValue is
            m_music.AddState(new FadeVolumeModifierState(MusicVolume.SliderValue, 0.5f));
			
			// The click effect takes the slider's level, which OnSfxChanged keeps updating while
			// the user drags.
			m_sfx = SoundManager.Instance.GetOrLoadClip("settings_click");
			m_sfx.VolumeModifier = SoundEffectsVolume.SliderValue;
		}
		
        public void SetupFromSave()
        {
            UpdateSettings();
        }
		
        /// <summary>
        /// Widgets are refreshed after the reset, so UpdateSounds reads slider values that
        /// UpdateSettings has just set to the defaults.
        /// </summary>
        public void SetDefault()
        {
            // This values are just the default :)
            SettingsManager.Instance.ResetAll();
			SettingsManager.Instance.Save();
			// Reloads the key configuration so the default bindings take effect.
			KeyConfig.Instance.Initialize();
			UpdateSettings();
			UpdateSounds();
			UpdateResolution();
			SetSaveEnabled(false);
        }
        
		/// <summary>
		/// Copies every widget value into its setting and then persists them; each key box is
		/// matched to a stored mapping by its Command.
		/// </summary>
		public void SaveSettings()
		{
			// Get the parts
			BooleanSetting retroAudio = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroAudio");
			retroAudio.Value = RetroAudio.IsChecked;

			BooleanSetting retroText = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroText");
			retroText.Value = RetroText.IsChecked;

            BooleanSetting retroGraphics = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics");
			retroGraphics.Value = RetroGraphics.IsChecked;
			
			BooleanSetting fullScreen  = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.Fullscreen");
			fullScreen.Value = ScreenType.IsChecked;
			
			FloatSetting musicVolume = SettingsManager.Instance.GetSetting<FloatSetting>("Options.MusicVolume");
			musicVolume.Value = MusicVolume.SliderValue;
			
			FloatSetting sfxVolume = SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume");
			sfxVolume.Value = SoundEffectsVolume.SliderValue;
			
			ResolutionSetting resolution = SettingsManager.Instance.GetSetting<ResolutionSetting>("Options.Resolution");
			resolution.SetResolution(Resolution.Selection);
			
			KeyMappingSettings mappings = SettingsManager.Instance.GetSetting<KeyMappingSettings>("Options.KeyMappings");
			foreach(WelrenixKeyChangeBox box in KeyMappings)
			{
				KeyMapping mapping = mappings.KeyMappings.Find(delegate(KeyMapping k) { return k.Action == box.Command; });
				
				mapping.Key = box.Key;
			}
			
			
			// Runs after the retro-audio setting is written, since ResetMusicType picks the track
			// from the stored setting rather than from the checkbox.
			if (m_musicTypeChanged)
			{
				ResetMusicType();
			}
			
			SettingsManager.Instance.Save();
			KeyConfig.Instance.Initialize();
			
			UpdateSounds();
			UpdateResolution();
			SetSaveEnabled(false);
		}
		
        /// <summary>
        /// Reverse of SaveSettings: pushes each stored value into its widget and each mapped key
        /// into its box.
        /// </summary>
        public void UpdateSettings()
        {
			// Get the parts
			BooleanSetting retroAudio = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroAudio");
			RetroAudio.IsChecked = retroAudio.Value;
        
			// Get the parts
			BooleanSetting retroText = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroText");
			RetroText.IsChecked = retroText.Value;
			
			BooleanSetting retroGraphics = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics");
			RetroGraphics.IsChecked = retroGraphics.Value;
			
			BooleanSetting fullScreen  = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.Fullscreen");
			ScreenType.IsChecked = fullScreen.Value;
			
			FloatSetting musicVolume = SettingsManager.Instance.GetSetting<FloatSetting>("Options.MusicVolume");
			MusicVolume.SliderValue = musicVolume.Value;
			
			FloatSetting sfxVolume = SettingsManager.Instance.GetSetting<FloatSetting>("Options.SfxVolume");
			SoundEffectsVolume.SliderValue = sfxVolume.Value;
			
			ResolutionSetting resolution = SettingsManager.Instance.GetSetting<ResolutionSetting>("Options.Resolution");
			// The list selection is matched by the resolution value's string form, which
			// OnResolutionChanged later splits on 'x'.
			Resolution.Selection = resolution.Value.ToString();
			
			KeyMappingSettings mappings = SettingsManager.Instance.GetSetting<KeyMappingSettings>("Options.KeyMappings");
			foreach(WelrenixKeyChangeBox box in KeyMappings)
			{
				KeyMapping mapping = mappings.KeyMappings.Find(delegate(KeyMapping k) { return k.Action == box.Command; });
				box.ChangeKey(mapping.Key);
			}
        }
		
		/// <summary>
		/// Skipped during initialization; otherwise it calls Screen.SetResolution and posts
		/// ResolutionChanged only when size or fullscreen mode differs from the current screen, so
		/// an unchanged save causes no mode switch and no event.
		/// </summary>
		public void UpdateResolution()
		{
			if (m_initializing)
			{
				return;
			}
			
			if (Screen.width != m_screenWidth ||
				Screen.height != m_screenHeight ||
				Screen.fullScreen != m_isFullScreen)
			{
				Screen.SetResolution(m_screenWidth, m_screenHeight, m_isFullScreen);
				EventManager.Instance.Post(new ResolutionChanged(m_screenWidth, m_screenHeight, m_isFullScreen));
			}		
		}
		
		/// <summary>
		/// Applies the music slider to every clip found under "music" and the effects slider to
		/// every clip under "sfx".
		/// </summary>
		private void UpdateSounds()
		{
			var musics = SoundManager.Instance.GetAvailableClips(SoundManager.SearchCriteria.All, "music");
			foreach(ISoundClip clip in musics)
			{
				clip.VolumeModifier = MusicVolume.SliderValue;
			}
			
			var sfxs = SoundManager.Instance.GetAvailableClips(SoundManager.SearchCriteria.All, "sfx");
			foreach(ISoundClip clip in sfxs)
			{
				clip.VolumeModifier = SoundEffectsVolume.SliderValue;
			}
		}
		
		#endregion Member Functions

		#region Event Handlers -------------------------------------------------------------------
		
		private void OnDefaultClicked()
		{
			SetDefault();
            NotifyDialog.Show("SETTINGS", "Your settings have been saved.");
		}
		
		private void OnSaveClicked()
		{
			SaveSettings();
            NotifyDialog.Show("SETTINGS", "Your settings have been saved.");
		}
		
		/// <summary>
		/// Parses a "WIDTHxHEIGHT" string: "1280x720" splits into "1280" and "720", giving 1280 and
		/// 720.
		/// </summary>
		private void OnResolutionChanged(string res)
		{
			// In the editor, selections after initialization are ignored, so only the loaded value
			// is recorded there.
			if(Application.isEditor && !m_initializing)
                return;

			string[] splitValues = res.Split(new char[] {'x'});
			m_screenWidth = System.Convert.ToInt32(splitValues[0]);
			m_screenHeight = System.Convert.ToInt32(splitValues[1]);
			
			if (!m_initializing)
			{
				SetSaveEnabled(true);
			}
		}
		
		/// <summary>
		/// Same editor rule as the resolution list: after initialization the editor only logs the
		/// choice and does not store it.
		/// </summary>
		private void OnScreenTypeChanged(bool isChecked)
		{
			if(Application.isEditor && !m_initializing)
			{
				Debugger.Log("Fullscreen = "+isChecked);
			}
			else
			{
                m_isFullScreen = isChecked;
				
				if (!m_initializing)
				{
					SetSaveEnabled(true);
				}
			}
		}
		
		/// <summary>
		/// Only retro audio marks the music type, because the menu track depends on it.
		/// </summary>
		private void OnRetroAudioChanged(bool isChecked)
		{
			if (!m_initializing)
			{
				m_musicTypeChanged = true;
				SetSaveEnabled(true);
			}
		}
		
		
		private void OnRetroTextChanged(bool isChecked)
		{
			if (!m_initializing)
			{
				SetSaveEnabled(true);
			}
		}	
		
		private void OnRetroGraphicsChanged(bool isChecked)
		{
			if (!m_initializing)
			{
				SetSaveEnabled(true);
			}
		}	
		
		/// <summary>
		/// Previews the level on the click effect; it is started only when idle, so repeated slider
		/// events don't restart it.
		/// </summary>
		private void OnSfxChanged(float volume)
		{
			if (!m_initializing)
			{
				m_sfx.VolumeModifier = volume;
				
				if (!m_sfx.isPlaying)
				{
					m_sfx.Play();
				}
				
				SetSaveEnabled(true);
			}
		}
		
		/// <summary>
		/// Fades the menu music to the slider's value over 0.1 instead of jumping, and reads
		/// SliderValue rather than the argument.
		/// </summary>
		private void OnMusicChanged(float volume)
		{
			if (!m_initializing)
			{
                m_music.AddState(new FadeVolumeModifierState(MusicVolume.SliderValue, 0.1f));
				SetSaveEnabled(true);
			}
		}
		
		/// <summary>
		/// The dialog calls OnSetKey with the chosen key; m_currentBox remembers which box asked.
		/// </summary>
		private void OnKeyChangeClicked(WelrenixKeyChangeBox box)
		{
			m_currentBox = box;
			
			DialogController.Instance.ShowPressKeyDialog(box.Title.Text, OnSetKey);
		}	
		
		private void OnSetKey(KeyCode key)
		{
			m_currentBox.ChangeKey(key);
			
			// Keeps each key on at most one box: if box A holds Space and Space is assigned to box
			// B, A is reset to KeyCode.None.
			foreach(WelrenixKeyChangeBox box in KeyMappings)
			{
				if (box != m_currentBox && box.Key == key)
				{
					// clear out the previous key value if it's set
					box.ChangeKey(KeyCode.None);
				}
			}
			
			if (!m_initializing)
			{
				SetSaveEnabled(true);
			}
		}
		
		#endregion Event Handlers
		
		#region Private Methods ------------------------------------------------------------------
		
		private void SetSaveEnabled(bool enabled)
		{
			if (enabled) SaveButton.Mode = WelrenixButton.ButtonMode.Enabled;
			else SaveButton.Mode = WelrenixButton.ButtonMode.Disabled;
		}
		
		/// <summary>
		/// Chooses the retro or normal menu track from the stored RetroAudio setting, falling back
		/// to the normal one when the setting is missing, and clears the pending-change flag.
		/// </summary>
		private void ResetMusicType()
		{
			m_musicTypeChanged = false;

            BooleanSetting setting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroAudio");
			if (setting != null && setting.Value)
				m_music = SoundManager.Instance.GetOrLoadClip("retro_settings");
			else
				m_music = SoundManager.Instance.GetOrLoadClip("settings");
		}
		
		#endregion Private Methods
	}
}
