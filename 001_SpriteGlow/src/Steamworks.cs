/*
 * Connects the game to Steam through ManagedSteam. In DoAwake it checks the launch conditions,
 * starts one shared Steam interface, and subscribes exception and overlay callbacks. In DoStart it
 * registers GuiManager handlers for awarding achievements, clearing them, setting stats and
 * refreshing global stats, then requests user and global stats. Writes are blocked until
 * UserStatsReceived reports OK; at that point every achievement and every Steam-flagged stat from
 * StatManager is pushed and stored in one pass. Update pumps the interface each frame. Cleanup,
 * run on quit or when the owning instance is destroyed, releases the interface in the editor or
 * shuts it down in a build.
 */
using WELRENIX;
using WELRENIX.Main;
using System;
using UnityEngine;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI;
using WELRENIX.Settings;
using ManagedSteam;
using ManagedSteam.CallbackStructures;

public class Steamworks : WelrenixBase
{
    /// <summary>
    /// Static and shared by all instances; being non-null makes any later instance destroy itself
    /// in DoAwake.
    /// </summary>
    public static Steam SteamInterface { get; private set; }

    public bool GUIEnabled { get; set; }

    /// <summary>
    /// Holds the last initialization message, which is also logged.
    /// </summary>
    private string status;
    /// <summary>
    /// True only after Steam.Initialize succeeds; Update pumps Steam only while this is set.
    /// </summary>
    private bool m_interfaceActive = false;

    /// <summary>
    /// The instance that created the interface; only this instance runs Cleanup from DoDestroy.
    /// </summary>
    private static Steamworks activeInstance;
    /// <summary>
    /// Gate for every user stat and achievement write; set or cleared by the UserStatsReceived
    /// reply.
    /// </summary>
    private bool m_userStatsReceived = false;
    /// <summary>
    /// Gate for copying global values; cleared whenever a new request goes out.
    /// </summary>
    private bool m_globalStatsReceived = false;
    private uint m_appID = 0; // the app id that will be run
    private ManagedSteam.SteamTypes.UserHasLicenseForAppResult hasLicense;

    protected override void DoAwake()
    {
        // Runs before anything else, even on an instance that will then destroy itself as a
        // duplicate.
        CheckIfLegit();

        // Only the first instance initializes; later ones take the else branch.
        if (SteamInterface == null)
        {
            bool failed = false;
            // Each of the four handled exception types logs a specific status and sets failed; any
            // other exception type propagates out of DoAwake.
            try
            {
                SteamInterface = Steam.Initialize();
            }
            catch (ManagedSteam.Exceptions.AlreadyLoadedException e)
            {
                status = "The native dll is already loaded, this should not happen if ReleaseManagedResources is used and Steam.Initialize() is only called once.";
                Debug.LogError(status, this);
                Debug.LogError(e.Message, this);
                failed = true;
            }
            catch (ManagedSteam.Exceptions.SteamInitializeFailedException e)
            {
                status = "Could not initialize the native Steamworks API. This is usually caused by a missing steam_appid.txt file or if the Steam client is not running.";
                Debug.LogError(status, this);
                Debug.LogError(e.Message, this);
                failed = true;
            }
            catch (ManagedSteam.Exceptions.SteamInterfaceInitializeFailedException e)
            {
                status = "Could not initialize the wanted versions of the Steamworks API. Make sure that you have the correct Steamworks SDK version. See the documentation for more info.";
                Debug.LogError(status, this);
                Debug.LogError(e.Message, this);
                failed = true;
            }
            catch (System.DllNotFoundException e)
            {
                status = "Could not load a dll file. Make sure that the steam_api.dll/libsteam_api.dylib file is placed at the correct location. See the documentation for more info.";
                Debug.LogError(status, this);
                Debug.LogError(e.Message, this);
                failed = true;
            }

            // Leaves the interface null and inactive; DoStart still registers the GUI handlers,
            // but their targets are gated and do nothing.
            if (failed)
            {
                SteamInterface = null;
                m_interfaceActive = false;
                return; // return before running anything else so we don't get any errors about a null object.
            }

            status = "Steamworks initialized and ready to use.";
            m_interfaceActive = true;

            DontDestroyOnLoad(this); // you might want to do this if you have a Steam heartbeat somewhere either in another object or in its own GameObject
            // Marks this instance as the owner, whose destruction shuts Steam down.
            activeInstance = this;

            // Exceptions reported by ManagedSteam are sent to ExceptionThrown and logged with
            // their stack trace.
            SteamInterface.ExceptionThrown += new Steam.ExceptionDelegate(ExceptionThrown);
            SteamInterface.Friends.GameOverlayActivated += new CallbackEvent<GameOverlayActivated>(OverlayToggle);
            // Stored for the logged-in user and this app ID right after a successful start.
            hasLicense = SteamInterface.User.UserHasLicenseForApp(SteamInterface.User.GetSteamID(), SteamInterface.AppID);
        }
        else
        {
            // Removes only this component, not its GameObject, leaving the existing interface to
            // the owner.
            Destroy(this);
        }
    }

    protected override void DoStart()
    {
        // Registered whether or not Steam started, so GUI messages always reach a handler.
        WELRENIX.GUI.GuiManager.Instance.AddHandler<string>(WELRENIX.GUI.GuiMessages.AwardAchievement, AwardAndStoreAchievement);
        WELRENIX.GUI.GuiManager.Instance.AddHandler(WELRENIX.GUI.GuiMessages.ClearAllAchievements, ClearAllAchievements);
        WELRENIX.GUI.GuiManager.Instance.AddHandler<string>(WELRENIX.GUI.GuiMessages.SetStatValue, SetAndSaveStatValue);
        WELRENIX.GUI.GuiManager.Instance.AddHandler(WELRENIX.GUI.GuiMessages.UpdateGlobalStats, RequestGlobalStatUpdate);

        if (m_interfaceActive && SteamInterface != null)
        {
            // Handlers are attached before each request so the reply has a listener.
            SteamInterface.Stats.GlobalStatsReceived += new ResultEvent<GlobalStatsReceived>(GlobalStatsReceived);
            SteamInterface.Stats.RequestGlobalStats(0);
            SteamInterface.Stats.UserStatsReceived += new CallbackEvent<UserStatsReceived>(UserStatsReceived);
            SteamInterface.Stats.UserStatsStored += new CallbackEvent<UserStatsStored>(UserStatsStored);
            // We want to make sure it's initialized before we use it so we can get info out of it.
            SteamInterface.Stats.RequestCurrentStats();
        }
    }

    protected override void DoDestroy()
    {
        // Mirrors the registrations made in DoStart.
        WELRENIX.GUI.GuiManager.Instance.RemoveHandler<string>(WELRENIX.GUI.GuiMessages.AwardAchievement, AwardAndStoreAchievement);
        WELRENIX.GUI.GuiManager.Instance.RemoveHandler(WELRENIX.GUI.GuiMessages.ClearAllAchievements, ClearAllAchievements);
        WELRENIX.GUI.GuiManager.Instance.RemoveHandler<string>(WELRENIX.GUI.GuiMessages.SetStatValue, SetAndSaveStatValue);
        WELRENIX.GUI.GuiManager.Instance.RemoveHandler(WELRENIX.GUI.GuiMessages.UpdateGlobalStats, RequestGlobalStatUpdate);

        // A duplicate destroyed in DoAwake is not the owner, so the shared interface is left
        // running.
        if (activeInstance == this)
        {
            activeInstance = null;
            Cleanup();
        }
    }

    private void CheckIfLegit()
    {
        bool failed = false;
        // The file check is skipped in the editor, but RestartAppIfNecessary below still runs.
        if (!Application.isEditor)
        {
            // Resolves to the folder above the data folder, where steam_appid.txt is looked for.
            string topDirectory = System.IO.Path.Combine(Application.dataPath, "../");
            string file = System.IO.Path.Combine(topDirectory, "steam_appid.txt");
            if (System.IO.File.Exists(file))
            {
                try
                {
                    Debugger.LogFormat(Debugger.Severity.WARNING, "Steamworks: Found steam_appid.txt. Attempting to delete.");

                    // Clears a ReadOnly attribute on the directory before attempting the delete.
                    if ((System.IO.File.GetAttributes(topDirectory) & System.IO.FileAttributes.ReadOnly) == System.IO.FileAttributes.ReadOnly)
                        System.IO.File.SetAttributes(topDirectory, System.IO.FileAttributes.Normal);

                    System.IO.File.Delete(file);
                }
                catch (Exception e)
                {
                    Debugger.LogFormat(Debugger.Severity.ERROR, "Steamworks: {0}", e.Message);
                    failed = true;
                }
            }
        }
                    
        // A true result from RestartAppIfNecessary for m_appID also quits the application.
        if (failed || Steam.RestartAppIfNecessary(m_appID)) // this does not work if you are debugging from within the Unity editor
        {
            Application.Quit();
        }
    }

    private void RequestGlobalStatUpdate()
    {
        // Ensures UpdateGlobalStats ignores old data until the new reply arrives.
        m_globalStatsReceived = false;
        if (SteamInterface != null)
            SteamInterface.Stats.RequestGlobalStats(0);
    }

    private void UserStatsReceived(UserStatsReceived value)
    {
        // Callbacks for another game ID are ignored entirely.
        if (value.GameID.AsUInt64 == SteamInterface.AppID.AsUInt64)
        {

            if (value.Result == ManagedSteam.SteamTypes.Result.OK)
            {
                m_userStatsReceived = true;
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Steam user stats received.");

                // Once stats arrive, local achievements and stats are pushed to Steam in one pass.
                UpdateAllStatsAndAchievements();
            }
            else
            {
                m_userStatsReceived = false;
                Debugger.LogFormat(Debugger.Severity.ERROR, "Steam user stats failed to download with the following result: {0}.", value.Result.ToString());
            }
        }
    }

    private void UserStatsStored(UserStatsStored value)
    {
        if (value.GameID.AsUInt64 == SteamInterface.AppID.AsUInt64)
        {
            if (value.Result == ManagedSteam.SteamTypes.Result.OK)
            {
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Steam user stats saved successfully.");
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Steam user stats failed to save with the following result: {0}", value.Result.ToString());
            }
        }
    }

    /// <summary>
    /// The second parameter is only written to the log.
    /// </summary>
    private void GlobalStatsReceived(GlobalStatsReceived value, bool whatIsThisBoolFor)
    {
        if (value.GameID.AsUInt64 == SteamInterface.AppID.AsUInt64)
        {
            if (value.Result == ManagedSteam.SteamTypes.Result.OK)
            {
                m_globalStatsReceived = true;
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Steam global stats received. Also, some boolean value: {0}", whatIsThisBoolFor.ToString());

                UpdateGlobalStats();
            }
            else
            {
                m_globalStatsReceived = false;
                Debugger.LogFormat(Debugger.Severity.ERROR, "Steam global stats failed to download with the following result: {0}.", value.Result.ToString());
            }
        }
    }
    
    /// <summary>
    /// Stats are stored only when the award itself succeeded; both steps require received user
    /// stats.
    /// </summary>
    private void AwardAndStoreAchievement(string name)
    {
        if (m_userStatsReceived && AwardAchievement(name))
        {
            StoreStats();
        }
    }
    
    /// <summary>
    /// Same pattern as AwardAndStoreAchievement, applied to clearing an achievement.
    /// </summary>
    private void ClearAndStoreAchievement(string name)
    {
        if (m_userStatsReceived && ClearAchievement(name))
        {
            StoreStats();
        }
    }

    private void UpdateGlobalStats()
    {
        if (m_globalStatsReceived)
        {
            var globalStats = StatManager.Instance.GetGlobalGameStats();
            foreach (var stat in globalStats)
            {
                // Copies Steam's global total into each StatManager global stat, matched by stat
                // ID.
                stat.GlobalValue = SteamInterface.Stats.GetGlobalStatLong(stat.ID).longSender;
            }

            Debugger.LogFormat(Debugger.Severity.NOTICE, "Updated global stats");
        }
    }

    private void SetAndSaveStatValue(string statId)
    {
        if (m_userStatsReceived && SetStatValue(statId))
        {
            StoreStats();
        }
    }

    /// <summary>
    /// Reads the current value from StatManager and sends it under the same ID; returns false when
    /// gated or when Steam refuses.
    /// </summary>
    private bool SetStatValue(string statId)
    {
        bool success = false;

        if (m_userStatsReceived && SteamInterface != null)
        {
            var stat = StatManager.Instance.GetStat(statId);
            success = SteamInterface.Stats.SetStat(statId, stat.Value);

            if (success)
            {
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Stat {0} set successfully!", statId);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to set stat {0}!", statId);
            }
        }

        return success;
    }

    /// <summary>
    /// Returns false if user stats have not arrived, the interface is null, or Steam rejects the
    /// name.
    /// </summary>
    private bool AwardAchievement(string name)
    {
        bool success = false;

        if (m_userStatsReceived && SteamInterface != null)
        {
            success = SteamInterface.Stats.SetAchievement(name);

            if (success)
            {
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Achievement {0} awarded successfully!", name);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to award achievement {0}!", name);
            }
        }

        return success;
    }
    
    private bool ClearAchievement(string name)
    {
        bool success = false;

        if (m_userStatsReceived && SteamInterface != null)
        {
            success = SteamInterface.Stats.ClearAchievement(name);

            if (success)
            {
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Achievement {0} cleared successfully!", name);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to clear achievement {0}!", name);
            }
        }

        return success;
    }

    /// <summary>
    /// The upload result arrives later through UserStatsStored.
    /// </summary>
    private void StoreStats()
    {
        if (m_userStatsReceived && SteamInterface != null)
        {
            bool success = SteamInterface.Stats.StoreStats();

            if (success)
            {
                Debugger.LogFormat(Debugger.Severity.NOTICE, "Steam stats saved", name);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.ERROR, "Failed to save steam stats", name);
            }
        }
    }

    /// <summary>
    /// Makes Steam match local state. For example, with A="true" and B="false" it awards A, clears
    /// B, sends each stat flagged Steam, then stores once. Any value other than exactly "true"
    /// clears the achievement.
    /// </summary>
    private void UpdateAllStatsAndAchievements()
    {
        if (m_userStatsReceived)
        {
            // Check for any previously stored achievements.
            var achievements = StatManager.Instance.GetAwardedAchievements();
            foreach (var globalState in achievements)
            {
                if (globalState.Value == "true")
                {
                    AwardAchievement(globalState.ID);
                }
                else
                {
                    ClearAchievement(globalState.ID);
                }
            }

            var stats = StatManager.Instance.GetGameStats();
            foreach (var stat in stats)
            {
                if (stat.Steam)
                {
                    SetStatValue(stat.ID);
                }
            }

            StoreStats();
        }
    }

    /// <summary>
    /// Clears each achievement on Steam and in StatManager, then stores once; without received user
    /// stats nothing is cleared in either place.
    /// </summary>
    private void ClearAllAchievements()
    {
        if (m_userStatsReceived)
        {
            // Check for any previously stored achievements.
            var achievements = StatManager.Instance.GetAwardedAchievements();
            foreach (var globalState in achievements)
            {
                ClearAchievement(globalState.ID);
                StatManager.Instance.ClearAchievement(globalState.ID);
            }

            StoreStats();
        }
    }

    private void OverlayToggle(GameOverlayActivated value)
    {
        if(value.Active)
            Debug.Log("Overlay shown");
        else
            Debug.Log("Overlay closed");

    }

    /// <summary>
    /// Logs the exception type, message and stack trace together in one entry.
    /// </summary>
    private void ExceptionThrown(Exception e)
    {
        Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

	// Update is called once per frame
	void Update () {
        // While the interface is null this logs a warning every frame and stops pumping.
        if (SteamInterface == null)
        {
            m_interfaceActive = false;
            Debugger.LogFormat(Debugger.Severity.WARNING, "SteamInterface lost.");
        }

        if (m_interfaceActive)
        {
            // The stat and overlay handlers subscribed earlier are dispatched during this pump.
            SteamInterface.Update();
        }
	}

    void OnApplicationQuit()
    {
        // Cleanup nulls the interface, so a later DoDestroy on the owner finds nothing left to
        // shut down.
        Cleanup();
    }

    private void Cleanup()
    {
        if (SteamInterface != null)
        {
            if (Application.isEditor)
            {
                SteamInterface.ReleaseManagedResources(); // if you are going to reinitialize Steamworks from within the same process you should call ReleaseManagedResources before calling Initialize again, always call Initalize from the same thread
            }
            else
            {
                // In a build the Steam API is shut down fully rather than just released.
                SteamInterface.Shutdown();
            }

            // Nulling lets a new instance initialize again and stops Update from pumping.
            SteamInterface = null;
        }
    }
}
