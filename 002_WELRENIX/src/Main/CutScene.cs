using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WELRENIX.TransitionSystem;
using WELRENIX.EventSystem;
using WELRENIX.Sound;
using WELRENIX.ThirdPartyInterfaces;
using WELRENIX.GUI;
using WELRENIX.GUI.Windows;
using UnityEngine;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;

namespace WELRENIX.Main
{
    /// <summary>
    /// A script to go on a game object inside the CutScene scene, which plays the
    /// uSequence objects in the scene and the cut scene's sounds.
    /// 
    /// Only the uSequence object with Order == 1 starts playing, after a visual delay period.
    /// The visual delay presumes that you design your cut scenes to have
    /// a small still graphic on the screen at the play, then fade in when the cut scene begins.
    /// When every uSequence object has finished, the cut scene completes.
    /// </summary>
    public class CutScene : WelrenixScene
    {
        /// <summary>
        /// true to allow the player to skip the cut scene. When set to true, the
        /// scene completes immediately on a key press once skipping is allowed,
        /// without the need for the player to confirm the Skip.
        /// </summary>
        public bool AllowQuickSkip = false;

        /// <summary>
        /// true to allow the cutcene to modify the camera by using a post proccessing effect.
        /// </summary>
        public bool AllowCameraShaders = false;

        /// <summary>
        /// The ids of sounds to load for the scene.
        /// </summary>
        public List<string> CutSceneAudio = new List<string>();

        /// <summary>
        /// The sounds to load in the retro audio setting.
        /// </summary>
        public List<string> RetroCutSceneAudio = new List<string>();


        // How long to wait before playing the first uSequence object in the scene.
        public float VisualDelay = 1.0f;

        protected override void DoAwake ()
        {
            // The three subscriptions are made here and removed in DoDestroy; keep both lists in
            // step or handlers outlive the scene.
            EventManager.Instance.Subscribe<TransitionCompleteEvent> (OnTransitionCompleted);
            EventManager.Instance.Subscribe<SkipCutscene> (OnSkipCutscene);
            EventManager.Instance.Subscribe<SkipCutsceneButtonHidden> (OnSkipCutsceneCanceled);
        }

        protected override void DoStart ()
        {
            // Posted before any sound or sequence starts, so listeners can set up camera effects
            // first.
            EventManager.Instance.Post (new CutsceneStartedEvent (AllowCameraShaders));

            // explicitly fade out of main and encounter music, so we don't run into inconsistent behaviour with music fading out
            // while the cutscene starts up

            SceneAudioManager.Instance.SetSceneAudio(null);

            // Clearing the scene audio first and then fading it means the cut scene's own clips
            // start with no main or encounter music still fading over them.
            SceneAudioManager.Instance.FadeOutSceneAudio();

            BooleanSetting retroAudioSetting =
                SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroAudio");

            List<string> soundArray;
            // Retro clips are used only when the setting exists, is on, and the retro list is not
            // empty; an empty retro list falls back to the normal clips.
            if (retroAudioSetting != null && retroAudioSetting.Value && RetroCutSceneAudio.Count > 0)
                soundArray = RetroCutSceneAudio;
            else
                soundArray = CutSceneAudio;

            foreach (string clip in soundArray)
            {
                // A clip that fails to load is logged and skipped, so the rest of the cut scene
                // audio still plays.
                ISoundClip newSound = SoundManager.Instance.GetOrLoadClip(clip);
                if (newSound != null)
                    m_clips.Add(newSound);
                else
                    Debugger.LogFormat(Debugger.Severity.Error, "Unable to find sound clip with id {0} for cut scene.", clip);
            }

            // Every sequence found is tracked; the cut scene completes only after all of them
            // report Finished.
            m_sequences.AddRange (GameController.Instance.GetObjects<IUSequence>());

            // Listen for state changes of each uSequence object found.
            m_sequences.ForEach (s => s.AddNotificationHandler(OnSequenceStateChanged));

            m_clips.ForEach (c => c.Play());

            // The first sequence is played from the coroutine after VisualDelay, not directly
            // here.
            StartCoroutine (DelayRoutine());

            // Tells the scene manager the scene is ready once audio, sequences and the delay are
            // set up.
            SceneManager.Instance.OnSceneLoaded(this);
        }

        protected override void DoDestroy ()
        {
            EventManager.Instance.Unsubscribe<TransitionCompleteEvent> (OnTransitionCompleted);
            EventManager.Instance.Unsubscribe<SkipCutscene> (OnSkipCutscene);
            EventManager.Instance.Unsubscribe<SkipCutsceneButtonHidden> (OnSkipCutsceneCanceled);

            // Unload all the sound clips in the scene
            foreach (ISoundClip clip in m_clips)
            {
                // Clips are unloaded by ID, so any other user of the same ID loses the clip too.
                SoundManager.Instance.UnloadClip(clip.ID);
            }
            m_clips.Clear();
            
            // Tidy up by unsubscribing from each uSequence object's state changed event
            m_sequences.ForEach (s => s.RemoveNotificationHandler(OnSequenceStateChanged));
            m_sequences.Clear();

            SceneManager.Instance.OnSceneUnloaded(this);

        }

        protected override void DoUpdate ()
        {
            // Skipping is possible only after the transition into the scene has completed. Without
            // quick skip, a key press only shows the confirm dialog, once, until that dialog is
            // hidden.
            if (m_allowSkipping && !m_skippingCutScene && !m_skipCommandVisible && !AllowQuickSkip &&
                UnityEngine.Input.anyKeyDown) 
            {
                m_skipCommandVisible = true;
                GuiManager.Instance.Post(GuiMessages.ShowSkipCutsceneDialog);
            }
            else if (m_allowSkipping && !m_skippingCutScene && AllowQuickSkip && UnityEngine.Input.anyKeyDown)
            {
                // quick skip mode, skip the cut scene immediately, no dialog popup
                m_skippingCutScene = true;
                // The skipping flag stops a second completion event later from the sequence
                // handler or the dialog.
                EventManager.Instance.Post(new CutsceneCompletedEvent());
            }
        }

        /// <summary>
        /// Coroutine for the visual delay, after the initial time period elapses, the first
        /// sequence to play is played.
        /// </summary>
        private IEnumerator DelayRoutine ()
        {
            yield return new WaitForSeconds (VisualDelay);
            
            // Only the sequence with Order 1 is started; if none has that order, nothing plays and
            // the scene never completes by itself.
            IUSequence firstSequence = m_sequences.Find (s => s.Order == 1);
            
            if (firstSequence != null)
            {
                firstSequence.Play();
            }
        }

        /// <summary>
        /// Called when the sequence state is updated.
        /// 
        /// When the last sequence object finishes playing, the cut scene completes,
        /// unless it is already being skipped.
        /// </summary>
        /// <param name="sequence">The sequence object that has had its state updated.</param>
        /// <param name="notification">The kind of state change.</param>
        private void OnSequenceStateChanged (IUSequence sequence, USequencerEventType notification)
        {
            switch (notification)
            {
            case USequencerEventType.Finished:
                // A finished sequence is dropped from the list, so the count reaches zero only
                // after every sequence has finished once.
                m_sequences.Remove (sequence);

                if (m_sequences.Count == 0)
                {
                    // When a skip has already posted completion, finishing the sequences must not
                    // post it a second time.
                    if (!m_skippingCutScene)
                    {
                        EventManager.Instance.Post(new CutsceneCompletedEvent());
                    }
                }

                break;

            default:
                break;
            }
        }

        private void OnTransitionCompleted(TransitionCompleteEvent e)
        {
            m_allowSkipping = true;
        }

        private void OnSkipCutscene(SkipCutscene theEvent)
        {
            // The skip is acted on only while the dialog this scene opened is still shown.
            if (m_skipCommandVisible && !m_skippingCutScene)
            {
                m_skippingCutScene = true;
                EventManager.Instance.Post(new CutsceneCompletedEvent());
            }
        }

        // External objects like other gui controls need to know that the skip cutscene button
        // disapeared without cancelling.
        private void OnSkipCutsceneCanceled(SkipCutsceneButtonHidden theEvent)
        {
            // Lets the next key press show the skip dialog again.
            m_skipCommandVisible = false;
        }

        #region Private Data
        private List<IUSequence> m_sequences = new List<IUSequence>();
        private List<ISoundClip> m_clips = new List<ISoundClip>();
        private bool m_skippingCutScene = false;
        private bool m_allowSkipping = false;
        private bool m_skipCommandVisible = false;
        #endregion
    }
}
