/*
 * Wraps one AudioClip loaded through Resources and an AudioSource component that it adds to the
 * manager's shared container object. Load must run before Initialize, because Initialize only
 * creates the source and state machine once a clip exists. Most operations check Ready (clip and
 * source both present) and do nothing otherwise. The volume sent to the source is Volume times
 * VolumeModifier. SoundManager calls Update each frame, which expires one-shot playback after the
 * clip's length and ticks the state machine. Unload reverses loading and deregisters the clip from
 * the manager.
 */
using WELRENIX.StateMachine;
using UnityEngine;

namespace WELRENIX.Sound
{
    internal class SoundClip : ISoundClip
    {
        private string m_id;
        private string m_assetName;
        private string m_tag;

        private AudioClip m_clip;
        private AudioSource m_audioSource;

        /// <summary>
        /// Multiplied with m_volume in CalculateModifiedVolume. For example, Volume 0.5 and
        /// modifier 0.8 give a source volume of 0.4.
        /// </summary>
        private float m_volumeModifier = 1.0f;
        private float m_volume = 1.0f;
        private bool m_loop = false;
        /// <summary>
        /// One-shot playback is timed by hand from m_oneShotStart, so isPlaying also stays true
        /// while a one-shot is sounding.
        /// </summary>
        private bool m_oneShotPlaying = false;
        private float m_oneShotStart = 0.0f;

        /// <summary>
        /// Null until Initialize succeeds. Stop checks it, but the Ready-gated members reach it
        /// only when a source exists, which implies Initialize has run.
        /// </summary>
        private StateMachine<ISoundClip> m_stateMachine = null;

        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public string AssetName
        {
            get { return m_assetName; }
            set { m_assetName = value; }
        }
        public string Tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }
        /// <summary>
        /// Reports true when the source is playing or when a one-shot started less than a clip
        /// length ago. It reports false before loading or initialization.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                if (Ready)
                {
                    return m_audioSource.isPlaying || m_oneShotPlaying;
                }
                else return false;
            }
        }
        public bool isPaused { get; private set; }
        public bool isLoaded { get; private set; }
        public AudioClip Clip { get { return m_clip; } }
        public AudioSource Source { get { return m_audioSource; } }
        public float Volume
        {
            get { return m_volume; }
            set
            {
                m_volume = value;
                UpdateVolume();
            }
        }
        public float VolumeModifier
        {
            get { return m_volumeModifier; }
            set
            {
                m_volumeModifier = value;
                UpdateVolume();
            }
        }
        /// <summary>
        /// Reports true (muted) when not Ready, so unloaded clips match the Muted search criteria.
        /// The setter is ignored until a source exists.
        /// </summary>
        public bool Mute
        {
            get
            {
                if(Ready)
                {
                    return m_audioSource.mute;
                }
                else return true;
            }
            set
            {
                if (Ready)
                {
                    m_audioSource.mute = value;
                }
            }
        }
        /// <summary>
        /// The stored flag reaches the AudioSource only if it is set while Ready.
        /// </summary>
        public bool Loop
        {
            get { return m_loop; }
            set
            {
                m_loop = value;
                if(Ready)
                {
                    m_audioSource.loop = m_loop;
                }
            }
        }

        private bool Ready { get { return (m_clip != null) && (m_audioSource != null); } }

        public SoundClip() { }
        public SoundClip(string id, string assetName)
        {
            ID = id;
            AssetName = assetName;
        }

        private float CalculateModifiedVolume()
        {
            return m_volume * m_volumeModifier;
        }
        /// <summary>
        /// Setting Volume or VolumeModifier before the source exists stores the value, and Play
        /// reapplies it later.
        /// </summary>
        private void UpdateVolume()
        {
            float v = CalculateModifiedVolume();
            if (Ready)
            {
                m_audioSource.volume = v;
            }
        }

        /// <summary>
        /// Adds the AudioSource only when a clip is loaded and no source exists yet, so repeated
        /// calls do not stack components. After Unload nulls the source, the next Initialize
        /// creates a fresh source and state machine.
        /// </summary>
        public void Initialize()
        {
            if (m_audioSource == null && m_clip != null)
            {
                m_stateMachine = new StateMachine<ISoundClip>(this);
                m_audioSource = SoundManager.Instance.AudioSourceContainer.AddComponent<AudioSource>();
                
                //Initial setup
                m_audioSource.clip = m_clip;
                m_audioSource.playOnAwake = false;
            }
        }

        public void Update()
        {
            if (Ready)
            {
                // For example, a one-shot started at 10.0 s on a 2.5 s clip reports playing until
                // Time.time passes 12.5 s.
                if (m_oneShotPlaying && (Time.time > m_oneShotStart + Clip.length))
                    m_oneShotPlaying = false;
                m_stateMachine.Update();
            }
        }
        public void Play()
        {
            if (Ready)
            {
                // Pushes the current modified volume before starting, in case Volume changed while
                // the source did not exist.
                UpdateVolume();
                m_audioSource.Play();
                isPaused = false;
            }
        }
        public void PlayOneShot()
        {
            if (Ready)
            {
                m_oneShotPlaying = true;
                m_oneShotStart = Time.time;
                // The one-shot gets the modified volume directly, without changing
                // m_audioSource.volume.
                m_audioSource.PlayOneShot(Clip, CalculateModifiedVolume());
            }
        }
        public void Pause()
        {
            if (Ready && isPlaying)
            {
                m_audioSource.Pause();
                isPaused = true;
            }
        }
        /// <summary>
        /// The state machine is exited before the ready check; a clip never initialized has none.
        /// </summary>
        public void Stop()
        {
            if (m_stateMachine != null) m_stateMachine.Exit();
            if (Ready && isPlaying)
            {
                m_audioSource.Stop();
            }
        }
        /// <summary>
        /// This does nothing if a clip is already held, so the clip registers with SoundManager
        /// only once per load. On failure it logs the error and isLoaded stays false.
        /// </summary>
        public void Load()
        {
            if(m_clip == null)
            {
                m_clip = Resources.Load(AssetName, typeof(AudioClip)) as AudioClip;
                if(m_clip == null)
                {
                    Debugger.LogFormat(Debugger.Severity.Error, "Failed to load asset named {0} for sound with id {1}", AssetName, ID);
                }
                else
                {
                    isLoaded = true;
                    UpdateVolume();
                    SoundManager.Instance.OnClipLoaded(this);
                }
            }
        }
        /// <summary>
        /// Exits the running state while the source still exists, then destroys the source and
        /// releases the asset. Only after that does it notify the manager, which drops this clip
        /// from its loaded maps.
        /// </summary>
        public void Unload()
        {
            if (m_clip != null)
            {
                m_stateMachine.Exit();
                Object.Destroy(m_audioSource);
                Resources.UnloadAsset(m_clip);
                m_clip = null;
                m_audioSource = null;
                isLoaded = false;
                SoundManager.Instance.OnClipUnloaded(this);
            }
        }

        /// <summary>
        /// Replaces any running state: ChangeState exits the old state before entering this one. It
        /// is ignored when the clip is not Ready.
        /// </summary>
        public void AddState(IState<ISoundClip> state)
        {
            if(Ready)
            {
                m_stateMachine.ChangeState(state);
            }
        }
    }
}
