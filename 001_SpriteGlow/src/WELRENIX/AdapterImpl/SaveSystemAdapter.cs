using UnityEngine;
using Serialization;
using WELRENIX.Main;
using WELRENIX.ThirdPartyInterfaces;
using WELRENIX.Save;
using WELRENIX.GameData.Serializables;
using WELRENIX.EventSystem;
using System;
using WELRENIX.GameData;

namespace WELRENIX.AdapterImpl
{
    // Default implementation of Save Adapter. Uses UnitySerializer to save data.
    //   You are able to write your own implementation as long as it implements the specified interface.
    public class SaveSystemAdapter : WelrenixBase, ISaveAdapter
    {
        /// <summary>
        /// Loads saved game data, separating out xml stored data.
        /// </summary>
        /// <param name="save">GameSave object containing pathing info on where to load from disk</param>
        /// <returns>Saved data</returns>
        public PersistedData LoadGame(GameSave save)
        {
            // Stays null if anything below throws before Initialize is done, so callers must check
            // for null.
            PersistedData data = null;
            Debugger.LogFormat(Debugger.Severity.INFO, "Loading {0} saved file.", save.Info.FullPath);
            try
            {
                // The save file holds dynamic state, while the static item, global state and scene
                // data are read from XML chosen by the saved difficulty.
                PersistedData read = UnitySerializer.DeserializeFromFilePath<PersistedData>(save.Info.FullPath);

                // Item Instance Data
                ItemInstanceContainer itemInstances = GameDataLoader.LoadData<ItemInstanceContainer>("Data", read.Difficulty, "ItemInstances", ".xml");

                // Global State Data
                GlobalStateContainer globalStates = GameDataLoader.LoadData<GlobalStateContainer>("Data", read.Difficulty, "GlobalStates", ".xml");

                // Scene Data
                SceneDataContainer sceneData = GameDataLoader.LoadData<SceneDataContainer>("Data", read.Difficulty, "SceneData", ".xml");

                // The containers must all load before Initialize runs, because a missing file
                // throws and is caught below, leaving data null.
                read.Initialize(itemInstances.ItemInstances, globalStates.GlobalStates, sceneData.SavedSceneData, true);
                data = read;

                // We want to alert any game objects that the game whose game state we just loaded:
                EventManager.Instance.Post(new GameLoaded());
                // This logging throws if the version keys are missing from an older save, and the
                // catch then logs a load failure even though data is already set and returned.
                Debugger.LogFormat(Debugger.Severity.INFO, "Loaded game, first saved in v. {0}.{1}.{2}, last saved in v. {3}.{4}.{5}", 
                    new object[] {data.GlobalStateData["WELRENIX_version_major_first_save"].Value,
                    data.GlobalStateData["WELRENIX_version_minor_first_save"].Value,
                    data.GlobalStateData["WELRENIX_version_changelist_first_save"].Value,
                    data.GlobalStateData["WELRENIX_version_major"].Value,
                    data.GlobalStateData["WELRENIX_version_minor"].Value,
                    data.GlobalStateData["WELRENIX_version_changelist"].Value});
                
            }
            catch (Exception ex)
            {
                // Failures are only logged here, never passed on to the caller.
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to load from file {0} with exception {1}.", save.Info.FullPath, ex);
            }

           return data;
        }

       /// <summary>
        /// Save game data to a new GameSave - saves dynamic data and any runtime instance xml data.
        /// </summary>
        /// <param name="save">GameSave object containing new data</param>
        /// <param name="saveData">Actual saved data</param>
        /// <returns>True if successful, false otherwise</returns>
        public bool SaveGame(GameSave save, PersistedData saveData)
        {
            Debugger.LogFormat(Debugger.Severity.INFO, "Saving to {0} save file.", save.Info.FullPath);
            try
            {
                // When there is no build info, no version stamps are written.
                BuildInfo build = StatManager.Instance.GetBuildInfo();

                if (build != null)
                {
                    // The first-save version is written once, or again when its changelist is
                    // still the "0" placeholder.
                    if (!saveData.GlobalStateData.ContainsKey("WELRENIX_version_changelist_first_save") || saveData.GlobalStateData["WELRENIX_version_changelist_first_save"].Value == "0")
                    {
                        saveData.AddOrUpdateGlobalState("WELRENIX_version_major_first_save", build.VersionMajor);
                        saveData.AddOrUpdateGlobalState("WELRENIX_version_minor_first_save", build.VersionMinor);
                        saveData.AddOrUpdateGlobalState("WELRENIX_version_changelist_first_save", build.VersionChangelist);
                    }

                    saveData.AddOrUpdateGlobalState("WELRENIX_version_major", build.VersionMajor);
                    saveData.AddOrUpdateGlobalState("WELRENIX_version_minor", build.VersionMinor);
                    saveData.AddOrUpdateGlobalState("WELRENIX_version_changelist", build.VersionChangelist);
                }

                // save file to disk
                GameSave oldSave = SaveManager.Instance.GetSaveFile(save.ID);

                // The new file is written before the old one is deleted, so a failed write keeps
                // the previous save.
                UnitySerializer.SerializeToFilePath(saveData, save.Info.FullPath);

                // if one exists and filenames are different, delete the old one
                if (oldSave != null && save.ToString() != oldSave.ToString())
                {
                    // This removes the stale file when the name derived from the save, for example
                    // location or play time, has changed.
                    SaveManager.Instance.DeleteSave(oldSave);
                }

                // Posted only after a successful write.
                EventManager.Instance.Post(new GameSaved());

                return true;
            }
            catch (Exception ex)
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to save to file {0} with exception {1}.", save.Info.FullPath, ex);
            }

            return false;
        }

        /// <summary>
        /// Load a persistent StatsData instance from the specified file
        /// </summary>
        /// <param name="fileName">Path to the file</param>
        /// <returns>StatData if successfully loaded from file, null otherwise</returns>
        public StatData LoadStats(string fileName)
        {
            Debugger.LogFormat(Debugger.Severity.INFO, "Loading stats from file {0}.", fileName);
            StatData data = null;
            try
            {
                // Returns null when the file is missing or unreadable.
                data = UnitySerializer.DeserializeFromFilePath<StatData>(fileName);
            }
            catch (Exception ex)
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to load stats from file {0} with exception {1}.", fileName, ex);
            }

            return data;
        }

        /// <summary>
        /// Save a StatsData instance to the specified file
        /// </summary>
        /// <param name="fileName">Path to the file</param>
        /// <param name="statData">StatsData instance to save</param>
        /// <returns>True if successfully saved to file, false otherwise</returns>
        public bool SaveStats(string fileName, StatData statData)
        {
            Debugger.LogFormat(Debugger.Severity.INFO, "Saving stats to {0}.", fileName);
            try
            {
                UnitySerializer.SerializeToFilePath(statData, fileName);
                return true;
            }
            catch (Exception ex)
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to save stats to file {0} with exception {1}.", fileName, ex);
            }

            return false;
        }
    }
}
