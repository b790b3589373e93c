/*
 * UpdateAudio.cs
 * 
 * The update audio action. Handles setting data for the audio system
 * 
 * Examples:
 * 
 *		<Action xsi:type="UpdateAudio" Name="" Option="PauseAll" Delay="0" sequence="Before"/>
 
 * 		<Action xsi:type="UpdateAudio" Name="" Option="ResumeAll" Delay="0" sequence="Before"/>
 * 		<Action xsi:type="UpdateAudio" Name="Audio/fidget" Option="Stop" Loop="true" Delay="0"/>

 * 		<Action xsi:type="UpdateAudio" Name="Audio/main_menu" Option="Play" Loop="true" Delay="0"/>
 * 		<Action xsi:type="UpdateAudio" Name="" Option="Stop" Delay="0"/>
 */

using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.Save;
using WELRENIX.Sound;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    public class UpdateAudio : Action
    {
		/// <summary>
		/// Options ending in All act on every clip with Tag and ignore Name; the other options act
		/// on the clip given by Name.
		/// </summary>
		public enum TrackOption { Play, Stop, Pause, Resume, FadeIn, FadeOut, Mute, UnMute, StopAll, PauseAll, ResumeAll, FadeOutAll, MuteAll };

        public string Name;
        
		[System.NonSerialized]
		private const float DefaultFadeDuration = 1f;
		public TrackOption Option;
		public float Duration;
		public bool Loop = false;
		/// <summary>
		/// -1 means no volume was given: Play keeps the clip's volume, FadeIn fades to 1 and
		/// FadeOut fades to 0.
		/// </summary>
		public float Volume = -1f;
		public string Tag = string.Empty;

		public UpdateAudio() { }

		public UpdateAudio(string name, TrackOption option, bool loop = false, float volume = -1f, float duration = 0f)
		{
			Name = name;
			Option = option;
			Loop = loop;
			Duration = duration;
			Volume = volume;
		}

		/// <summary>Handles the clip given by name, or all tagged clips for the *All options</summary>
		/// <param name="interactionData"></param>
		public override void Execute(InteractionData interactionData) 
		{
			// For the fades, SoundManager and SceneAudioManager get the same target volume and
			// duration. When DelayUntilComplete is set, an ActionDelayRequest with that duration
			// is posted immediately.
			switch (Option)
			{
				case TrackOption.Play:       Play();                                           break;
                case TrackOption.Stop:       SoundManager.Instance.Stop(Name);                 break;
                case TrackOption.Pause:      SoundManager.Instance.Pause(Name);                break;
                case TrackOption.Resume:     SoundManager.Instance.Resume(Name);                break;
                // With Volume -1 and Duration 0, FadeIn fades to 1 over 1 second. Volume 0 also
                // fades to 1, since only values above 0 count.
                case TrackOption.FadeIn:     SoundManager.Instance.FadeClip(Name, (Volume > 0) ? Volume : 1f, (Duration > 0f) ? Duration : DefaultFadeDuration, Loop);
                                             SceneAudioManager.Instance.UpdateVolume(Name, (Volume > 0) ? Volume : 1f, Duration > 0 ? Duration : DefaultFadeDuration);
                                             if (DelayUntilComplete) EventManager.Instance.PostImmediately(new ActionDelayRequest((Duration > 0f) ? Duration : DefaultFadeDuration));  break;
                // FadeOut accepts 0 as a target, so Volume 0 and the default -1 both fade to
                // volume 0.
                case TrackOption.FadeOut:    SoundManager.Instance.FadeClip(Name, (Volume >= 0) ? Volume : 0, (Duration > 0f) ? Duration : DefaultFadeDuration, false);
											 SceneAudioManager.Instance.UpdateVolume(Name, (Volume >= 0) ? Volume : 0, Duration >0 ? Duration :DefaultFadeDuration);
											 if (DelayUntilComplete) EventManager.Instance.PostImmediately(new ActionDelayRequest((Duration > 0f) ? Duration : DefaultFadeDuration)); break;
                case TrackOption.Mute:       SoundManager.Instance.Mute(Name, true);           break;
                case TrackOption.UnMute:     SoundManager.Instance.Mute(Name, false);          break;
                
				// StopAll, PauseAll, ResumeAll and MuteAll pass Tag straight to SoundManager,
				// while FadeOutAll fades every tagged clip to 0.
				case TrackOption.StopAll:    SoundManager.Instance.StopAllTagged(Tag);             break;
                case TrackOption.PauseAll:   SoundManager.Instance.PauseAllTagged(Tag);            break;
                case TrackOption.ResumeAll:  SoundManager.Instance.ResumeAllTagged(Tag);           break;
                case TrackOption.FadeOutAll: SoundManager.Instance.FadeAllTagged(0, (Duration > 0f) ? Duration : DefaultFadeDuration, Tag);
                                             if (DelayUntilComplete) EventManager.Instance.PostImmediately(new ActionDelayRequest((Duration > 0f) ? Duration : DefaultFadeDuration)); break;
                case TrackOption.MuteAll:    SoundManager.Instance.MuteAllTagged(true, Tag);            break;
            }
		}

		/// <summary>determines if the clip is already loaded</summary>
		private ISoundClip GetOrLoadClip()
		{
			ISoundClip clip;
            // Loads the clip only on first use; later calls reuse the loaded one.
            if (!SoundManager.Instance.isClipAlreadyLoaded(Name))
				clip = SoundManager.Instance.LoadClip(Name);
			else
                clip = SoundManager.Instance.GetLoadedClip(Name);
			return clip;
		}

        #region Sound Functions
		/// <summary>The Play action must be explicitly defined for this to work.  You cannot Play all</summary>
		private void Play()
		{
			ISoundClip clip = GetOrLoadClip();
			if (clip != null)
			{
				// A negative Volume leaves the clip's current volume as it is.
				if (Volume >= 0)
				{
					clip.Volume = Volume;
				}
				clip.Loop = Loop;

				// A clip that does not loop plays a new one-shot each time. A looping clip that is
				// already playing is only unmuted, so it does not restart.
				if (!clip.Loop)
				{
					clip.PlayOneShot();
				}
				else //Loop
				{
					if (clip.isPlaying)
						clip.Mute = false;
					else
						clip.Play();
				}

				// With DelayUntilComplete, the delay is the clip's full length whether or not it
				// loops.
				if (DelayUntilComplete) EventManager.Instance.PostImmediately(new ActionDelayRequest(clip.Clip.length));
			}
		}
		#endregion


        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            // An empty Name is not checked, which covers the options ending in All.
            if (!string.IsNullOrEmpty(Name) && !SoundManager.Instance.ClipAvailable(Name)) warnings.Add("UpdateAudio - Clip " + Name + " not found.");
            return warnings;
        }
    }
}
