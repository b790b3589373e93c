using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Sound;
using UnityEngine;

/// <summary>This script links the music to the HUD script</summary>
public class MainMenuMusic : MonoBehaviour
{
	/// <summary> List of Songs</summary>
	private readonly List<SceneAudio> m_sceneAudioList = new List<SceneAudio>();

	/// <summary> Initialises the script and sets up the music</summary>
	private void Start()
	{
		// The flag differs between the two songs; both play at full volume.
		m_sceneAudioList.Add(new SceneAudio("title", 1f, false));
		m_sceneAudioList.Add(new SceneAudio("retro_title", 1f, true));

		SceneAudioManager.Instance.SetMenuAudio(m_sceneAudioList);
		EventManager.Instance.Subscribe<OptionsWindowClosing>(OnOptionsWindowClosing);
	}

	/// <summary>Called when the script is destroyed</summary>
	private void OnDestroy()
	{
		EventManager.Instance.Unsubscribe<OptionsWindowClosing>(OnOptionsWindowClosing);
		// Clearing the menu audio on destroy stops it from outliving the menu.
		SceneAudioManager.Instance.SetMenuAudio(null);
	}

	/// <summary>Fires when options is closed and set a new audio. this will re-shuffle the playlist</summary>
	/// <param name="theEvent">The event that gets fired.</param>
	private void OnOptionsWindowClosing(OptionsWindowClosing theEvent)
	{
		// Passing the same list again reshuffles the playlist after options close.
		SceneAudioManager.Instance.SetMenuAudio(m_sceneAudioList);
	}
}
