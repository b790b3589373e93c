/*
 * Runs one screen transition at a time through a two-phase intro and outro flow. Initialize fills
 * a table of definitions keyed by ID. StartTransition picks the retro or normal variant,
 * instantiates its prefab from Resources (falling back to a fade-to-black), runs the intro, plays
 * its sound and posts TransitionStartedEvent. When the intro finishes, TransitionReadyEvent is
 * posted; EndTransition then runs the outro on the same stored transition, and when the outro
 * finishes, the transition is destroyed and TransitionCompleteEvent is posted. Initialize must
 * come first, and EndTransition only acts after StartTransition has set the shared current
 * transition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Sound;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.EventSystem;

namespace WELRENIX.TransitionSystem
{
    public class TransitionManager
    {
        /// <summary>
        /// Created once at type initialization, which is also when the constructor registers Update
        /// with the Updater.
        /// </summary>
        private static readonly TransitionManager m_instance = new TransitionManager();
        public static TransitionManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Info and instance from the latest StartTransition; EndTransition reads both.
        /// </summary>
        private TransitionInfo m_currentTransitionInfo = null;
        private BaseTransition m_currentTransition = null;

        private Dictionary<string, TransitionDefinition> m_transitionData = new Dictionary<string,TransitionDefinition>();

        private TransitionManager()
        {
            Updater.Instance.AddDelegate(Update);
        }

        private void Update()
        {
        }

        public List<string> GetTransitionNames()
        {
            // ToList returns a new list, so callers can change it without touching the dictionary.
            return m_transitionData.Keys.ToList();
        }

        public void Initialize(TransitionDefinitionContainer data)
        {
            // Cleared first, so a null container leaves the table empty and a repeated call
            // replaces the entries instead of merging them.
            m_transitionData.Clear();

            if (data == null)
            {
                Debugger.Log(Debugger.Severity.Error, "Transition data was invalid.");
            }
            else
            {
                foreach (TransitionDefinition def in data.TransitionDefinitions)
                {
                    // The first definition with an ID wins; a later entry with the same ID is
                    // logged and skipped.
                    if (!m_transitionData.ContainsKey(def.ID))
                    {
                        m_transitionData.Add(def.ID, def);
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Error, "An Transition with id {0} already exists, Check Transitions.xml for duplicates.", def.ID);
                    }
                }
            }
        }

        public void StartTransition(string transitionId, string target)
        {
            // For an empty or unknown ID the info is null; GetTransition still returns the
            // fade-to-black fallback, so the transition runs but with no sounds.
            m_currentTransitionInfo = GetTransitionInfo(transitionId);
            m_currentTransition = GetTransition(m_currentTransitionInfo);

            if (m_currentTransition != null)
            {
                m_currentTransition.Target = target;
                // The handler is registered before Intro is called, so it is in place even if the
                // intro finishes at once.
                m_currentTransition.AddDelegate(OnTransitionIntroFinished);
                m_currentTransition.Intro();

                if (m_currentTransitionInfo != null && !String.IsNullOrEmpty(m_currentTransitionInfo.IntroSound))
                    SoundManager.Instance.Play(m_currentTransitionInfo.IntroSound, m_currentTransitionInfo.Volume, false);

                EventManager.Instance.Post(new TransitionStartedEvent());
            }
        }

        public void EndTransition()
        {
            // Does nothing if StartTransition produced no transition.
            if (m_currentTransition != null)
            {
                m_currentTransition.AddDelegate(OnTransitionOutroFinished);
                m_currentTransition.Outro();

                if (m_currentTransitionInfo != null && !String.IsNullOrEmpty(m_currentTransitionInfo.OutroSound))
                    SoundManager.Instance.Play(m_currentTransitionInfo.OutroSound, m_currentTransitionInfo.Volume, false);
            }
        }

        private TransitionInfo GetTransitionInfo(string id)
        {
            TransitionInfo info = null;

            if (!String.IsNullOrEmpty(id) && m_transitionData.ContainsKey(id))
            {
                // The Retro variant is used only when the Options.RetroGraphics boolean setting
                // exists and is true and the definition has a Retro entry; in every other case,
                // Normal is used.
                var retroSetting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics");
                if (retroSetting != null && retroSetting.Value && m_transitionData[id].Retro != null)
                    info = m_transitionData[id].Retro;
                else
                    info = m_transitionData[id].Normal;
            }

            return info;
        }

        /// <summary>
        /// Each failed step (no info, an empty resource name, a resource that is not found, or a
        /// clone that is not a BaseTransition) falls through to the fade-to-black fallback.
        /// </summary>
        private BaseTransition GetTransition(TransitionInfo transInfo)
        {
            string resourceName = null;
            BaseTransition transitionResource = null;
            BaseTransition transitionInstance = null;

            if (transInfo != null)
                resourceName = transInfo.Transition;

            if (!String.IsNullOrEmpty(resourceName))
                    transitionResource = Resources.Load<BaseTransition>(resourceName);

            if (transitionResource != null)
                transitionInstance = UnityEngine.Object.Instantiate(transitionResource) as BaseTransition;

            // if we didnt create a transition for some reason, just make a fadetoblack
            if (transitionInstance == null)
                transitionInstance = WelrenixBase.CreateInstance<FadeToBlackTransition>();

            return transitionInstance;
        }

        private void OnTransitionIntroFinished(ITransition transition)
        {
            // Removed first, so it fires once per intro and does not run again when the outro
            // finishes on the same transition.
            transition.RemoveDelegate(OnTransitionIntroFinished);

            EventManager.Instance.Post(new TransitionReadyEvent(transition));
        }

        private void OnTransitionOutroFinished(ITransition transition)
        {
            transition.RemoveDelegate(OnTransitionOutroFinished);
            // The transition is destroyed before the completion event is posted, so listeners see
            // it already torn down.
            transition.Destroy();

            EventManager.Instance.PostImmediately(new TransitionCompleteEvent());
        }
    }
}
