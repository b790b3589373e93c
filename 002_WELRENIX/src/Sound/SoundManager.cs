/*
 * Lazily created singleton that stores the sound catalog and drives every loaded SoundClip. It
 * keeps two pairs of maps: available clips, built by Initialize from serialized data and keyed by
 * ID and by tag, and loaded clips, filled only by SoundClip.Load calling OnClipLoaded and emptied
 * by OnClipUnloaded. Both pairs hold the same SoundClip objects, so loading a catalog entry
 * changes that entry itself. Play, Resume and the single-clip fades load on demand through
 * GetOrLoadClip, while Stop, Pause and Mute act only on clips already loaded. On creation the
 * instance registers its private Update with Updater, which ticks each loaded clip.
 */
using WELRENIX.Main;
using WELRENIX.StateMachine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WELRENIX.Sound
{
    public sealed class SoundManager
    {
        private static SoundManager m_instance;

        private GameObject m_audioSourceContainer;
        private Dictionary<string, ISoundClip> m_loadedClips = new Dictionary<string, ISoundClip>();
        private Dictionary<string, List<ISoundClip>> m_loadedClipsByTag = new Dictionary<string, List<ISoundClip>>();
        private Dictionary<string, ISoundClip> m_availableClips = new Dictionary<string, ISoundClip>();
        private Dictionary<string, List<ISoundClip>> m_availableClipsByTag = new Dictionary<string, List<ISoundClip>>();

        /// <summary>
        /// ALL is an alias with the same value as All.
        /// </summary>
        public enum SearchCriteria
        {
            All,
            Playing,
            Stopped,
            Paused,
            Muted,
            ALL = All
        }

        private SoundManager() { }

        /// <summary>
        /// The first access creates the instance and registers Update with Updater, so clips are
        /// ticked only after something has touched Instance.
        /// </summary>
        public static SoundManager Instance
        {
            get
            { 
                if (m_instance == null)
                {
                    m_instance = new SoundManager();
                    Updater.Instance.AddDelegate(m_instance.Update);
                }
                return m_instance;
            }
        }
        /// <summary>
        /// Created on first use with an AudioListener and kept across scene loads. Every SoundClip
        /// adds its AudioSource here. Unity's overloaded null check means a destroyed container is
        /// rebuilt on the next access.
        /// </summary>
        public GameObject AudioSourceContainer
        {
            get
            {
                if(m_audioSourceContainer == null)
                {
                    Debugger.Log("Creating AudioSourceContainer");
                    m_audioSourceContainer = new GameObject("AudioSourceContainer");
                    m_audioSourceContainer.AddComponent<AudioListener>();
                    GameObject.DontDestroyOnLoad(m_audioSourceContainer);
                }
                return m_audioSourceContainer;
            }
        }
        /// <summary>
        /// AudioListener.volume is static, so this scales all audio, not only the clips managed
        /// here.
        /// </summary>
        public float GlobalVolume
        {
            get { return AudioListener.volume; }
            set { AudioListener.volume = value; }
        }

        /// <summary>
        /// Rebuilds only the available catalog. The loaded maps are left untouched.
        /// </summary>
        public void Initialize(Serializables.SoundContainer data)
        {
            if(data == null)
            {
                Debugger.Log(Debugger.Severity.Error, "Sound data was invalid.");
            }
            else
            {
                m_availableClips.Clear();
                foreach (var clips in m_availableClipsByTag)
                {
                    clips.Value.Clear();
                }
                m_availableClipsByTag.Clear();

                //Populate the dictionary
                foreach (var sound in data.Sounds)
                {
                    // The first definition of an ID wins. For example, IDs "a", "b", "a" yield two
                    // available clips and one warning.
                    if (!m_availableClips.ContainsKey(sound.ID))
                    {
                        SoundClip clip = new SoundClip(sound.ID, sound.Asset);
                        clip.Tag = sound.Tag;
                        m_availableClips.Add(sound.ID, clip);
                        //By tag
                        if (!m_availableClipsByTag.ContainsKey(clip.Tag))
                        {
                            m_availableClipsByTag.Add(clip.Tag, new List<ISoundClip>());
                        }
                        m_availableClipsByTag[clip.Tag].Add(clip);
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Warning, "Clip with id {0} is defined multiple times", sound.ID);
                    }
                }
                Debugger.LogFormat(Debugger.Severity.Message, "{0} audio clips are available.", m_availableClips.Count);
            }
        }

        public bool ClipAvailable(string clipID)
        {
            return m_availableClips.ContainsKey(clipID);
        }

        public void Play(string clipID)
        {
            Play(clipID, false);
        }
        public void Play(string clipID, bool loop)
        {
            ISoundClip clip = GetOrLoadClip(clipID);
            if(clip != null)
            {
                clip.Loop = loop;
                clip.Play();
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Unable to load clip {0}.", clipID);
            }
        }
        /// <summary>
        /// Loop is set before Play. Volume is assigned after Play, and its setter pushes the new
        /// value to the already started source.
        /// </summary>
        public void Play(string clipID, float volume, bool loop = false)
        {
            ISoundClip clip = GetOrLoadClip(clipID);
            if (clip != null)
            {
                clip.Loop = loop;
                clip.Play();
                clip.Volume = volume;
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Unable to load clip {0}.", clipID);
            }
        }

        public void Stop(string clipID)
        {
            if (m_loadedClips.ContainsKey(clipID))
            {
                ISoundClip clip = m_loadedClips[clipID];
                clip.Stop();
            }
            else
            {
                Debugger.Log(Debugger.Severity.Warning, "Clip has not been loaded yet.");
            }
        }
        /// <summary>
        /// SoundClip.Stop itself skips clips that are not Ready or not playing, but it still exits
        /// each clip's state machine.
        /// </summary>
        public void StopAll()
        {
            foreach (var clip in m_loadedClips.Values)
            {
                clip.Stop();
            }
        }
        /// <summary>
        /// A null or empty tag means every loaded clip. The same convention holds in the Pause,
        /// Resume, Mute and Fade tagged variants.
        /// </summary>
        public void StopAllTagged(string tag = "")
        {
            if (string.IsNullOrEmpty(tag))
            {
                StopAll();
            }
            else
            {
                if (m_loadedClipsByTag.ContainsKey(tag))
                {
                    foreach (var clip in m_loadedClipsByTag[tag])
                    {
                        clip.Stop();
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        public void Pause(string clipID)
        {
            if (m_loadedClips.ContainsKey(clipID))
            {
                ISoundClip clip = m_loadedClips[clipID];
                clip.Pause();
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Clip with id {0} has not been loaded yet.", clipID);
            }
        }
        public void PauseAll()
        {
            foreach (var clip in m_loadedClips.Values)
            {
                clip.Pause();
            }
        }
        public void PauseAllTagged(string tag = "")
        {
            if (string.IsNullOrEmpty(tag))
            {
                PauseAll();
            }
            else
            {
                if (m_loadedClipsByTag.ContainsKey(tag))
                {
                    foreach (var clip in m_loadedClipsByTag[tag])
                    {
                        if (clip.isPlaying)
                        {
                            clip.Pause();
                        }
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        /// <summary>
        /// A clip loaded on demand here is not paused, so it stays silent. Only clips with isPaused
        /// set by Pause are restarted.
        /// </summary>
        public void Resume(string clipID)
        {
            ISoundClip clip = GetOrLoadClip(clipID);
            if(clip != null)
            {
                if (clip.isPaused)
                {
                    clip.Play();
                }
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Unable to load clip {0}.", clipID);
            }
        }
        public void ResumeAll()
        {
            foreach (var clip in m_loadedClips.Values)
            {
                if (clip.isPaused)
                {
                    clip.Play();
                }
            }
        }
        public void ResumeAllTagged(string tag = "")
        {
            if (string.IsNullOrEmpty(tag))
            {
                ResumeAll();
            }
            else
            {
                if (m_loadedClipsByTag.ContainsKey(tag))
                {
                    foreach (var clip in m_loadedClipsByTag[tag])
                    {
                        if (clip.isPaused)
                        {
                            clip.Play();
                        }
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        public void Mute(string clipID, bool mute)
        {
            if (m_loadedClips.ContainsKey(clipID))
            {
                ISoundClip clip = m_loadedClips[clipID];
                clip.Mute = mute;
            }
            else
            {
                Debugger.Log(Debugger.Severity.Warning, "Clip has not been loaded yet.");
            }
        }
        /// <summary>
        /// Only playing clips change, so stopped clips keep their previous mute setting.
        /// </summary>
        public void MuteAll(bool mute)
        {
            foreach (var clip in m_loadedClips.Values)
            {
                if (clip.isPlaying)
                {
                    clip.Mute = mute;
                }
            }
        }
        public void MuteAllTagged(bool mute, string tag = "")
        {
            if (string.IsNullOrEmpty(tag))
            {
                MuteAll(mute);
            }
            else
            {
                if (m_loadedClipsByTag.ContainsKey(tag))
                {
                    foreach (var clip in m_loadedClipsByTag[tag])
                    {
                        if (clip.isPlaying)
                        {
                            clip.Mute = mute;
                        }
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        /// <summary>
        /// GetOrLoadClip returns null for an unknown or failed ID, and then nothing is faded.
        /// </summary>
        public void FadeClip(string clipID, float targetVolume, float fadeDuration, bool loop = false)
        {
            ISoundClip clip = GetOrLoadClip(clipID);
            if (clip == null) return;
            clip.Loop = loop;
            clip.AddState(new FadeClipState(targetVolume, fadeDuration));
        }
        /// <summary>
        /// Volume is set before the state is added, so the state begins from startingVolume.
        /// AddState is ignored if the clip did not become Ready.
        /// </summary>
        public void FadeClip(string clipID, float startingVolume, float targetVolume, float fadeDuration, bool loop = false)
        {
            ISoundClip clip = GetOrLoadClip(clipID);
            if (clip == null) return;
            clip.Volume = startingVolume;
            clip.Loop = loop;
            clip.AddState(new FadeClipState(targetVolume, fadeDuration));
        }
        /// <summary>
        /// Only clips currently playing get a fade state. Any state they were running is exited
        /// first by ChangeState.
        /// </summary>
        public void FadeAll(float targetVolume, float fadeDuration)
        {
            foreach (var clip in m_loadedClips.Values)
            {
                if (clip.isPlaying)
                {
                    clip.AddState(new FadeClipState(targetVolume, fadeDuration));
                }
            }
        }
        public void FadeAllTagged(float targetValume, float fadeDuration, string tag = "")
        {
            if (string.IsNullOrEmpty(tag))
            {
                FadeAll(targetValume, fadeDuration);
            }
            else
            {
                if (m_loadedClipsByTag.ContainsKey(tag))
                {
                    foreach (var clip in m_loadedClipsByTag[tag])
                    {
                        if(clip.isPlaying)
                        {
                            clip.AddState(new FadeClipState(targetValume, fadeDuration));
                        }
                    }
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        /// <summary>
        /// Adds the state to every loaded clip whose ID is not in exceptions, whether it is playing
        /// or not. exceptions must be non-null.
        /// </summary>
        public void FadeOutAndUnloadAllExcept(float fadeDuration, List<string> exceptions)
        {
            foreach (var clip in m_loadedClips.Values)
            {
                if (!exceptions.Contains(clip.ID))
                {
                    clip.AddState(new FadeOutAndUnloadClipState(fadeDuration));
                }
            }
        }

        public void AddClipState(string clipID, IState<ISoundClip> state)
        {
            if (m_loadedClips.ContainsKey(clipID))
            {
                ISoundClip clip = m_loadedClips[clipID];
                clip.AddState(state);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Clip with id {0} has not been loaded yet.", clipID);
            }
        }

        /// <summary>
        /// This returns null in three cases: the catalog is empty, the ID is unknown, or the asset
        /// fails to load. A fresh load resets Volume to 1.0, but an already loaded clip is returned
        /// with its current settings.
        /// </summary>
        public ISoundClip LoadClip(string clipID)
        {
            if (m_availableClips.Count == 0)
            {
                Debugger.Log(Debugger.Severity.Warning, "Clip library is non-existant or could not be loaded.");
                return null;
            }
            else
            {
                if (isClipAlreadyLoaded(clipID))
                {
                    Debugger.LogFormat(Debugger.Severity.Message, "The clip with ID {0} is currently loaded, returning loaded instance.", clipID);
                    return m_loadedClips[clipID];
                }
                else if (m_availableClips.ContainsKey(clipID))
                {
                    ISoundClip sounClip = m_availableClips[clipID];

                    // Load comes first because Initialize only builds the AudioSource once a clip
                    // is present. Load also registers the clip in the loaded maps.
                    sounClip.Load();
                    sounClip.Initialize();

                    if(!sounClip.isLoaded)
                    {
                        Debugger.Log("Sound did not load properly, returning null");
                        return null;
                    }

                    sounClip.Volume = 1.0f;
                    return sounClip;
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Message, "No clip with ID {0} exists.", clipID);
                    return null;
                }
            }
        }
        /// <summary>
        /// Stop runs before Unload so playback halts first. Unload then calls OnClipUnloaded, which
        /// removes the entries from both loaded maps.
        /// </summary>
        public void UnloadClip(string clipID)
        {
            if (m_loadedClips.Count == 0)
            {
                Debugger.Log(Debugger.Severity.Warning, "No clips to unload.");
            }
            else
            {
                if (m_loadedClips.ContainsKey(clipID))
                {
                    ISoundClip clip = m_loadedClips[clipID];
                    clip.Stop();
                    clip.Unload();
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No clip with ID {0} has been loaded.", clipID);
                }
            }
        }
        public void UnloadAll()
        {
            if (m_loadedClips.Count == 0)
            {
                Debugger.Log("No clips to unload.");
            }
            else
            {
                // A copy is iterated because each Unload calls OnClipUnloaded, which removes
                // entries from m_loadedClips during the loop.
                List<ISoundClip> loadedClips = m_loadedClips.Values.ToList();
                foreach (var clip in loadedClips)
                {
                    clip.Stop();
                    clip.Unload();
                }
                foreach (var tag in m_loadedClipsByTag)
                {
                    tag.Value.Clear();
                }
                m_loadedClips.Clear();
                m_loadedClipsByTag.Clear();
            }
        }
        public void UnloadAll(List<string> exceptions)
        {
            if(m_loadedClips.Count == 0)
            {
                Debugger.Log("No clips to unload.");
            }
            else
            {
                // GetLoadedClips returns a new list, so removals made by Unload do not disturb
                // this loop.
                foreach (var clip in GetLoadedClips(SearchCriteria.All))
                {
                    if (!exceptions.Contains(clip.ID))
                    {
                        clip.Stop();
                        clip.Unload();
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the other tagged methods, an empty tag here is looked up as a literal key rather
        /// than meaning all clips.
        /// </summary>
        public void UnloadAllTagged(string tag = "")
        {
            if(m_loadedClips.Count == 0)
            {
                Debugger.Log("No clips to unload.");
            }
            else
            {
                if(m_loadedClipsByTag.ContainsKey(tag))
                {
                    // A copy is iterated because Unload removes each clip from this tag list
                    // through OnClipUnloaded. The explicit removals below find the entries already
                    // gone, and Dictionary.Remove then just returns false.
                    foreach (var clip in m_loadedClipsByTag[tag].ToList())
                    {
                        clip.Stop();
                        clip.Unload();
                        m_loadedClips.Remove(clip.ID);
                    }
                    m_loadedClipsByTag.Remove(tag);
                }
                else
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
                }
            }
        }

        public ISoundClip GetLoadedClip(string clipID)
        {
            if(m_loadedClips.ContainsKey(clipID))
            {
                return m_loadedClips[clipID];
            }
            else
            {
                Debugger.Log(Debugger.Severity.Warning, "Clip has not been loaded yet.");
                return null;
            }
        }
        /// <summary>
        /// Calls go through Instance, which is this same object because the constructor is private.
        /// </summary>
        public ISoundClip GetOrLoadClip(string clipID)
        {
            ISoundClip clip;
            if (!Instance.isClipAlreadyLoaded(clipID))
            {
                clip = Instance.LoadClip(clipID);
            }
            else
            {
                clip = Instance.GetLoadedClip(clipID);
            }
            return clip;
        }
        public ISoundClip GetAvailableClip(string clipID)
        {
            if (m_availableClips.ContainsKey(clipID))
            {
                return m_availableClips[clipID];
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "No clip with id {0} is available.", clipID);
                return null;
            }
        }
        /// <summary>
        /// Returns a new list snapshot, so callers may load or unload while iterating it. Stopped
        /// means isPlaying is false, which can include paused clips.
        /// </summary>
        public IEnumerable<ISoundClip> GetLoadedClips(SearchCriteria criteria)
        {
            List<ISoundClip> loadedClips = new List<ISoundClip>();
            switch (criteria)
            {
                case (SearchCriteria.All):
                    loadedClips.AddRange(m_loadedClips.Values);
                    break;
                case (SearchCriteria.Muted):
                    foreach (var clip in m_loadedClips.Values)
                    {
                        if (clip.Mute)
                        {
                            loadedClips.Add(clip);
                        }
                    }
                    break;
                case (SearchCriteria.Paused):
                    foreach (var clip in m_loadedClips.Values)
                    {
                        if (clip.isPaused)
                        {
                            loadedClips.Add(clip);
                        }
                    }
                    break;
                case (SearchCriteria.Playing):
                    foreach (var clip in m_loadedClips.Values)
                    {
                        if (clip.isPlaying)
                        {
                            loadedClips.Add(clip);
                        }
                    }
                    break;
                case (SearchCriteria.Stopped):
                    foreach (var clip in m_loadedClips.Values)
                    {
                        if (!clip.isPlaying)
                        {
                            loadedClips.Add(clip);
                        }
                    }
                    break;
            }
            return loadedClips;
        }
        public IEnumerable<ISoundClip>  GetLoadedClips(SearchCriteria criteria, string tag)
        {
            List<ISoundClip> loadedClips = new List<ISoundClip>();
            if (m_loadedClipsByTag.ContainsKey(tag))
            {
                switch (criteria)
                {
                    case (SearchCriteria.All):
                        loadedClips.AddRange(m_loadedClipsByTag[tag]);
                        break;
                    case (SearchCriteria.Muted):
                        loadedClips.AddRange(m_loadedClipsByTag[tag].FindAll(c => c.Mute));
                        break;
                    case (SearchCriteria.Paused):
                        loadedClips.AddRange(m_loadedClipsByTag[tag].FindAll(c => c.isPaused));
                        break;
                    case (SearchCriteria.Playing):
                        loadedClips.AddRange(m_loadedClipsByTag[tag].FindAll(c => c.isPlaying));
                        break;
                    case (SearchCriteria.Stopped):
                        loadedClips.AddRange(m_loadedClipsByTag[tag].FindAll(c => !c.isPlaying));
                        break;
                }
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} have been loaded yet.", tag);
            }
            return loadedClips;
        }
        /// <summary>
        /// Copies every catalog entry into a new list.
        /// </summary>
        public IEnumerable<ISoundClip> GetAvailableClips(SearchCriteria criteria)
        {
            List<ISoundClip> availableClips = new List<ISoundClip>();
            foreach (var clip in m_availableClips.Values)
            {
                availableClips.Add(clip);
            }
            return availableClips;
        }
        public IEnumerable<ISoundClip> GetAvailableClips(SearchCriteria criteria, string tag)
        {
            List<ISoundClip> availableClips = new List<ISoundClip>();
            if(m_availableClipsByTag.ContainsKey(tag))
            {
                availableClips.AddRange(m_availableClipsByTag[tag]);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "No sounds tagged with {0} are available.", tag);
            }

            return availableClips;
        }
        public bool isClipAlreadyLoaded(string clipID)
        {
            if(m_loadedClips.ContainsKey(clipID))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Called from SoundClip.Load after a successful load. Dictionary.Add throws if the ID is
        /// already present, so each ID must be unloaded before it is loaded again.
        /// </summary>
        public void OnClipLoaded(ISoundClip sc)
        {
            m_loadedClips.Add(sc.ID, sc);
            if(!m_loadedClipsByTag.ContainsKey(sc.Tag))
            {
                m_loadedClipsByTag.Add(sc.Tag, new List<ISoundClip>());
            }
            m_loadedClipsByTag[sc.Tag].Add(sc);
        }
        /// <summary>
        /// An emptied tag list is removed, so ContainsKey(tag) in the tagged methods means at least
        /// one clip with that tag is loaded.
        /// </summary>
        public void OnClipUnloaded(ISoundClip sc)
        {
            m_loadedClips.Remove(sc.ID);
            if(m_loadedClipsByTag.ContainsKey(sc.Tag))
            {
                m_loadedClipsByTag[sc.Tag].Remove(sc);
                if(m_loadedClipsByTag[sc.Tag].Count == 0)
                {
                    m_loadedClipsByTag.Remove(sc.Tag);
                }
            }
        }

        /// <summary>
        /// Iterates a copy so that a clip loading or unloading during its own Update does not break
        /// the enumeration.
        /// </summary>
        private void Update()
        {
            if (m_loadedClips.Count > 0)
            {
                foreach (var loadedClip in m_loadedClips.Values.ToList())
                {
                    loadedClip.Update();
                }
            }
        }
    }
}
