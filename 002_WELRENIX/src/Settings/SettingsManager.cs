namespace WELRENIX.Settings
{
    using System.Collections.Generic;

    using UnityEngine;

    using Serializables;
    using EventSystem;

    /// <summary>
    /// Singleton class that holds all configurable options for the game.
    /// </summary>
    public sealed class SettingsManager
    {
        //####################################
        /// <summary> Reference to the singleton class. </summary>
        private static readonly SettingsManager m_instance = new SettingsManager();

        /// <summary> Container for settings. </summary>
        private Dictionary<string, Setting> m_settings = new Dictionary<string, Setting>();

        //####################################
        /// <summary>
        /// Prevents a default instance of the <see cref="WELRENIX.Settings.SettingsManager"/> class from being created.
        /// </summary>
        private SettingsManager()
        {

        }

        //####################################
        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        /// <value>The instance.</value>
        public static SettingsManager Instance
        {
            get
            {
                return m_instance;
            }
        }

        //############################
        /// <summary>
        /// Gets the setting.
        /// </summary>
        /// <returns>The setting.</returns>
        /// <param name="id">Identifier.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetSetting<T>(string id) where T : Setting
        {
            // Returns null when the ID is missing or when the stored setting is not a T.
            if (m_settings.ContainsKey(id))
            {
                return m_settings[id] as T;
            }

            return default(T);
        }

        //####################################
        /// <summary>
        /// Adds a setting.
        /// </summary>
        /// <param name="setting">Setting.</param>
        public void AddSetting(Setting setting)
        {
            // The first setting with an ID is kept; later ones are dropped with a warning.
            if (m_settings.ContainsKey(setting.ID))
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Cannot add duplicate setting entries of {0} to the SettingsManager.", setting.ID);
            }
            else
            {
                m_settings.Add(setting.ID, setting);
            }
        }

        //####################################
        /// <summary>
        /// Initializes the SettingsManager instance with the contents of the given container.
        /// </summary>
        public void Initialize(SettingsContainer container)
        {
            // Re-initializing replaces all settings instead of merging with the old ones.
            m_settings.Clear();

            foreach (var setting in container.Settings)
            {
                // Each setting loads its stored value before it is registered, so a duplicate is
                // still loaded and then discarded.
                setting.Load();

                AddSetting(setting);
            }

            EventManager.Instance.Post(new SettingsInitializedEvent());
        }

        //####################################
        /// <summary>
        /// Saves all settings to stored persistence.
        /// </summary>
        public void Save()
        {
            foreach (var keyPair in m_settings)
            {
                keyPair.Value.Save();
            }

            // Each setting writes its value first; PlayerPrefs.Save then commits them all to disk
            // in one step.
            PlayerPrefs.Save();

            EventManager.Instance.Post(new SettingsSavedEvent());
        }

        //####################################
        /// <summary>
        /// Resets all settings to their default value.
        /// </summary>
        public void ResetAll()
        {
            foreach (var keyPair in m_settings)
            {
                keyPair.Value.Reset();
            }

            // Posts the same SettingsSavedEvent as Save, so listeners react to a reset as they do
            // to a save.
            EventManager.Instance.Post(new SettingsSavedEvent());
        }
    }
}
