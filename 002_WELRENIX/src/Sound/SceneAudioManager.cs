/*
 * Keeps one active copy that decides which clips play for menus, scenes, scene overrides and
 * items, by keeping four lists of SceneAudio entries keyed by clip name. Each public change fades
 * out every listed clip, rewrites one list with copies of entries whose clips could be loaded, and
 * then calls FadeInSceneAudio to fade the winners back in. Fade-in plays menu audio alone when
 * there is any; otherwise it plays scene audio per tag with overrides taking precedence, plus all
 * item audio. Music entries are filtered by the retro audio setting, and every target volume is
 * scaled by a shared multiplier. Event handlers reread settings, reset the multiplier on
 * transitions and clear every list when the game unloads.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.TransitionSystem;

namespace WELRENIX.Sound
{
	public sealed class SceneAudioManager : WelrenixBase
	{
		/// <summary>
		/// Set by the first instance to run DoStart; Instance returns null until then.
		/// </summary>
		private static SceneAudioManager m_instance;

		protected override void DoStart()
		{
			base.DoStart();

			// A later instance removes its own component and subscribes to nothing, so only the
			// first one reacts to events.
			if( m_instance != null )
			{
				Destroy( this );
			}
			else
			{
				m_instance = this;

				EventManager.Instance.Subscribe<TransitionReadyEvent>( OnTransitionReady );
				EventManager.Instance.Subscribe<GameUnloading>( OnGameUnloading );
				EventManager.Instance.Subscribe<SettingsInitializedEvent>( OnSettingsInitialized );
				EventManager.Instance.Subscribe<SettingsSavedEvent>( OnSettingsSaved );
			}
		}

		protected override void DoDestroy()
		{
			EventManager.Instance.Unsubscribe<TransitionReadyEvent>( OnTransitionReady );
			EventManager.Instance.Unsubscribe<GameUnloading>( OnGameUnloading );
			EventManager.Instance.Unsubscribe<SettingsInitializedEvent>( OnSettingsInitialized );
			EventManager.Instance.Unsubscribe<SettingsSavedEvent>( OnSettingsSaved );
		}

		/// <summary>
		/// Nothing is refaded here; the reset value is used at the next fade-in.
		/// </summary>
		private void OnTransitionReady( TransitionReadyEvent theEvent )
		{
			// This is a safety measure to ensure this is always set back to 1 when we transition between rooms
			m_volumeMultiplier = 1f;
		}

		private void OnGameUnloading( GameUnloading theEvent )
		{
			// The lists are cleared after the fade request, so later fade-ins have nothing left to
			// restart.
			SoundManager.Instance.FadeAll( 0f, 1f );
			m_itemAudio.Clear();
			m_sceneAudioOverrides.Clear();
			m_sceneAudio.Clear();
			m_menuAudio.Clear();
		}

		private void OnSettingsInitialized( SettingsInitializedEvent theEvent )
		{
			CheckSettings();
		}

		private void OnSettingsSaved( SettingsSavedEvent theEvent )
		{
			CheckSettings();
		}

		private void CheckSettings()
		{
			// A missing setting leaves retro mode off.
			BooleanSetting retroAudioSetting = SettingsManager.Instance.GetSetting<BooleanSetting>( "Options.RetroAudio" );
			m_retroAudioMode = ( retroAudioSetting != null && retroAudioSetting.Value );

			// Fading out and back in lets music switch to the tracks that match the new retro
			// mode.
			FadeOutSceneAudio();
			FadeInSceneAudio();
		}

		///////////////////////////////////////////////////////////////////////////////
		public void SetMenuAudio( List<SceneAudio> newMenuAudio )
		{
			// The keep list is built from the lists before they change, so clips in the outgoing
			// list stay loaded here and are only faded out below.
			FadeAndUnloadAllOthers();

			// Fade out old scene sounds
			FadeOutSceneAudio();

			ClearAndAddSceneAudio( m_menuAudio, newMenuAudio );
			FadeInSceneAudio();
		}

		///////////////////////////////////////////////////////////////////////////////
		public void SetSceneAudio( List<SceneAudio> newSceneAudio )
		{
			FadeAndUnloadAllOthers();

			// Fade out old scene sounds
			FadeOutSceneAudio();

			ClearAndAddSceneAudio( m_sceneAudio, newSceneAudio );
			FadeInSceneAudio();
		}

		/////////////////////////////////////////////////////////////////////////////////
		public void SetSceneAudioOverrides( List<SceneAudio> newSceneAudio )
		{
			// Fade out old scene sounds
			FadeOutSceneAudio();

			// Unlike the menu and scene setters, this one unloads nothing.
			ClearAndAddSceneAudio( m_sceneAudioOverrides, newSceneAudio );
			FadeInSceneAudio();
		}

		/// <summary>
		/// Unloads every loaded clip whose ID is not the Name of an entry in any of the four lists.
		/// </summary>
		private void FadeAndUnloadAllOthers()
		{
			// Since we're assuming that no audio should be playing... let's just grab the SceneAudio from the active sounds and
			// unload everything that isn't in that list in order to free up memory and prevent any memory leaks from happening.
			List<string> sceneAudioClipIDs = new List<string>();
			sceneAudioClipIDs.AddRange( m_menuAudio.Select( sa => sa.Name ) );
			sceneAudioClipIDs.AddRange( m_sceneAudio.Select( sa => sa.Name ) );
			sceneAudioClipIDs.AddRange( m_sceneAudioOverrides.Select( sa => sa.Name ) );
			sceneAudioClipIDs.AddRange( m_itemAudio.Select( sa => sa.Name ) );

			SoundManager.Instance.FadeOutAndUnloadAllExcept( 1f, sceneAudioClipIDs );
		}

		/////////////////////////////////////////////////////////////////////////////////
		private bool IsSceneAudio( string clipID )
		{
			if( m_menuAudio.Find( sa => sa.Name == clipID ) != null )
				return true;

			if( m_sceneAudio.Find( sa => sa.Name == clipID ) != null )
				return true;

			if( m_sceneAudioOverrides.Find( sa => sa.Name == clipID ) != null )
				return true;

			if( m_itemAudio.Find( sa => sa.Name == clipID ) != null )
				return true;

			return false;
		}

		///////////////////////////////////////////////////////////////////////////////
		public void AddItemAudio( string itemId, List<SceneAudio> newSceneAudio )
		{
			// Bad input returns before any fading, so current audio is left untouched.
			if( string.IsNullOrEmpty( itemId ) || newSceneAudio == null || newSceneAudio.Count == 0 )
				return;

			// Fade out old scene sounds
			FadeOutSceneAudio();

			// Set the new scene sounds
			ISoundClip sc;
			SceneAudio itemAudio;
			// Entries whose clip fails to load are dropped; the rest are tagged with the item ID
			// so RemoveItemAudio can drop them together. Adding the same item twice adds its
			// entries twice.
			foreach( SceneAudio sa in newSceneAudio )
			{
				sc = SoundManager.Instance.GetOrLoadClip( sa.Name );
				if( sc != null )
				{
					itemAudio = new SceneAudio( sa );
					itemAudio.Tag = itemId;
					m_itemAudio.Add( itemAudio );
				}
			}

			FadeInSceneAudio();
		}

		///////////////////////////////////////////////////////////////////////////////
		public void RemoveItemAudio( string itemId )
		{
			if( string.IsNullOrEmpty( itemId ) )
				return;

			// Fade out old scene sounds
			FadeOutSceneAudio();

			// Removes every entry added under this item ID; the clips themselves are not unloaded
			// here.
			m_itemAudio.RemoveAll( sa => sa.Tag == itemId );

			FadeInSceneAudio();
		}
		///////////////////////////////////////////////////////////////////////////////
		public void FadeOutSceneAudio()
		{
			FadeOutSceneAudio( m_menuAudio );
			FadeOutSceneAudio( m_sceneAudio );
			FadeOutSceneAudio( m_sceneAudioOverrides );
			FadeOutSceneAudio( m_itemAudio );
		}

		///////////////////////////////////////////////////////////////////////////////
		private void FadeOutSceneAudio( List<SceneAudio> audioList )
		{
			// Fade out old scene sounds
			foreach( SceneAudio sa in audioList )
				SoundManager.Instance.FadeClip( sa.Name, 0f, 1f, false );
		}

		///////////////////////////////////////////////////////////////////////////////
		private void ClearAndAddSceneAudio( List<SceneAudio> audioList, List<SceneAudio> newSceneAudio )
		{
			// Clear out old scene audio
			audioList.Clear();

			if( newSceneAudio == null )
				return;

			// Set the new scene sounds
			ISoundClip sc;
			SceneAudio ms;
			foreach( SceneAudio sa in newSceneAudio )
			{
				sc = SoundManager.Instance.GetOrLoadClip( sa.Name );
				if( sc != null )
				{
					ms = new SceneAudio( sa );
					// The tag comes from the loaded clip, not the input entry, and it is this tag
					// that groups scene audio against overrides.
					ms.Tag = sc.Tag;
					audioList.Add( ms );
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		public void SetVolumeMultiplier( float multiplier, float fadeDuration )
		{
			// No fade-out first, so clips already playing just fade to their new scaled level.
			m_volumeMultiplier = multiplier;
			FadeInSceneAudio( fadeDuration );
		}

		///////////////////////////////////////////////////////////////////////////////
		public void FadeInSceneAudio( float fadeDuration = 1f )
		{
			// Override priorities - menu audio > scene audio/overrides
			if( m_menuAudio.Count > 0 )
			{
				FadeInSceneAudioList( m_menuAudio, fadeDuration );
			}
			else
			{
				// Fade in the correct scene sounds
				List<string> sceneAudioTags = m_sceneAudio.Select( sa => sa.Tag ).ToList();
				List<string> overrideAudioTags = m_sceneAudioOverrides.Select( sa => sa.Tag ).ToList();
				List<string> allTags = new List<string>();
				allTags.AddRange( sceneAudioTags );
				allTags.AddRange( overrideAudioTags );

				// Overrides take precedence over scene audio of the same tag
				foreach( string tag in allTags.Distinct() )
				{
					if( overrideAudioTags.Contains( tag ) )
						FadeInSceneAudioList( m_sceneAudioOverrides.Where( sa => sa.Tag == tag ), fadeDuration );
					else if( sceneAudioTags.Contains( tag ) )
						FadeInSceneAudioList( m_sceneAudio.Where( sa => sa.Tag == tag ), fadeDuration );
				}

				// Item audio don't have any overrides
				foreach( SceneAudio itemAudio in m_itemAudio )
					SoundManager.Instance.FadeClip( itemAudio.Name, itemAudio.Volume * m_volumeMultiplier, fadeDuration, true );
			}

			// Refreshes the text snapshots after every fade-in.
			BuildDebugLists();
		}

		private void FadeInSceneAudioList( IEnumerable<SceneAudio> saList, float fadeDuration )
		{
			foreach( SceneAudio sa in saList )
			{
				bool play = true;

				// Music is a special case: only the tracks matching the retro audio mode are played.
				if( sa.Tag == "music" )
				{
					if( m_retroAudioMode )
						play = sa.Retro;
					else
						play = !sa.Retro;
				}

				if( play )
				{
					// An entry volume of 0.8 with multiplier 0.5 fades to 0.4.
					SoundManager.Instance.FadeClip( sa.Name, sa.Volume * m_volumeMultiplier, fadeDuration, true );
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////////
		public void UpdateVolume( string clipID, float volume, float fadeDuration )
		{
			// Every matching entry in all four lists takes the new volume; the fade-out then uses
			// one second while the fade-in uses fadeDuration.
			foreach( SceneAudio sa in m_menuAudio.Where( sa => sa.Name == clipID ) )
				sa.Volume = volume;
			foreach( SceneAudio sa in m_sceneAudio.Where( sa => sa.Name == clipID ) )
				sa.Volume = volume;
			foreach( SceneAudio sa in m_sceneAudioOverrides.Where( sa => sa.Name == clipID ) )
				sa.Volume = volume;
			foreach( SceneAudio sa in m_itemAudio.Where( sa => sa.Name == clipID ) )
				sa.Volume = volume;

			FadeOutSceneAudio();
			FadeInSceneAudio( fadeDuration );
		}

		/// <summary>
		/// Rebuilds the four string lists from each entry's ToString.
		/// </summary>
		private void BuildDebugLists()
		{
			m_menuAudioInfo.Clear();
			m_sceneAudioInfo.Clear();
			m_sceneAudioOverrideInfo.Clear();
			m_itemAudioInfo.Clear();

			foreach( SceneAudio sa in m_menuAudio )
			{
				m_menuAudioInfo.Add( sa.ToString() );
			}

			foreach( SceneAudio sa in m_sceneAudio )
			{
				m_sceneAudioInfo.Add( sa.ToString() );
			}

			foreach( SceneAudio sa in m_sceneAudioOverrides )
			{
				m_sceneAudioOverrideInfo.Add( sa.ToString() );
			}

			foreach( SceneAudio sa in m_itemAudio )
			{
				m_itemAudioInfo.Add( sa.ToString() );
			}
		}

		/// <summary>
		/// Scales every fade-in target; set by SetVolumeMultiplier and reset to 1 on room
		/// transitions.
		/// </summary>
		private float							m_volumeMultiplier = 1f;
		private List<SceneAudio>				m_menuAudio = new List<SceneAudio>();
		private List<SceneAudio>				m_sceneAudio = new List<SceneAudio>();
		private List<SceneAudio>				m_sceneAudioOverrides = new List<SceneAudio>();
		private List<SceneAudio>				m_itemAudio = new List<SceneAudio>();

		private List<string>					m_menuAudioInfo = new List<string>();
		private List<string>					m_sceneAudioInfo = new List<string>();
		private List<string>					m_sceneAudioOverrideInfo = new List<string>();
		private List<string>					m_itemAudioInfo = new List<string>();

		/// <summary>
		/// Read from the settings in CheckSettings and used only to filter music entries.
		/// </summary>
		private bool							m_retroAudioMode = false;

		public static SceneAudioManager Instance
		{
			get{ return m_instance; }
		}
	}
}
