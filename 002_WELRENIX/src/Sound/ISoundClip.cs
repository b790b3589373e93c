/*
 * Contract for a sound clip named by ID, asset name and tag, exposing its AudioClip and
 * AudioSource. It covers play, pause and load flags, volume with a separate modifier, mute and
 * loop, load and unload, playback calls, and states typed on the clip itself.
 */
using UnityEngine;
using WELRENIX.StateMachine;

namespace WELRENIX.Sound
{
    public interface ISoundClip
    {
        string ID { get; set; }
        string AssetName { get; set; }
        string Tag { get; set; }

        bool isPlaying { get; }
        bool isPaused { get; }
        bool isLoaded { get; }

        AudioClip Clip { get; }
        AudioSource Source { get; }

        float Volume { get; set; }
        float VolumeModifier { get; set; }
        bool Mute { get; set; }
        bool Loop { get; set; }

        void Initialize();
        void Update();

        void Play();
        void PlayOneShot();
        void Pause();
        void Stop();

        void Load();
        void Unload();

        void AddState(IState<ISoundClip> state);
    }
}
