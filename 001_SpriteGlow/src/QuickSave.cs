/*
 * Saves the game to a fixed quicksave slot when the "save" key action fires. This happens only
 * while a game is running, no scene change or dialog is underway, and the command handler reports
 * no actions in progress. Game, scene and dialog events, subscribed in DoAwake, keep three flags
 * current. DoStart then fetches the command handler and registers the key handler, and DoDestroy
 * undoes all of it. Each save also stores a reduced screenshot under the save's ID and posts an
 * on-screen notification.
 */
using UnityEngine;
using System;
using System.Linq;
using WELRENIX.Main;
using WELRENIX.Input;
using WELRENIX.Save;
using WELRENIX.Utility;
using WELRENIX.EventSystem;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.GUI;

// This component allows the player to save the game via keyboard shortcut
public class QuickSave : WelrenixBase
{
    private const float BufferTime = 1.0f;

    private bool m_changingScenes = false;
    private bool m_inGame = false;
    private bool m_inMenu = false;
    /// <summary>
    /// Null before DoStart and after DoDestroy. AllowQuickSave reads it, which works only because
    /// the key handler is registered after this is set and removed before it is cleared.
    /// </summary>
    ICommandHandler m_commander;

    /// <summary>
    /// Check conditions for whether a save can be made
    /// </summary>
    private bool AllowQuickSave
    {
        // Because of short-circuit order, the command handler is queried only when no scene change
        // is running and a game is in progress.
        get { return !m_changingScenes && m_inGame && !m_commander.ActionsInProgress && !m_inMenu; }
    }

    protected override void DoAwake()
    {
        EventManager.Instance.Subscribe<EventNewGameStarted>(OnNewGameStarted);
        EventManager.Instance.Subscribe<SceneChangeStartedEvent>(OnSceneChangeStarted);
        EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnNewSceneLoaded);
        EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
        EventManager.Instance.Subscribe<DialogLaunched>(OnDialogLaunched);
        EventManager.Instance.Subscribe<DialogClosed>(OnDialogClosed);
        EventManager.Instance.Subscribe<GameLoaded>(OnGameLoaded);
    }

    protected override void DoStart()
    {
        m_commander = GameController.Instance.CommandHandler;
        KeyConfig.Instance.AddHandler("save", OnQuickSave);
    }

    protected override void DoDestroy()
    {
        EventManager.Instance.Unsubscribe<EventNewGameStarted>(OnNewGameStarted);
        EventManager.Instance.Unsubscribe<SceneChangeStartedEvent>(OnSceneChangeStarted);
        EventManager.Instance.Unsubscribe<SceneChangeCompleteEvent>(OnNewSceneLoaded);
        EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
        EventManager.Instance.Unsubscribe<DialogLaunched>(OnDialogLaunched);
        EventManager.Instance.Unsubscribe<DialogClosed>(OnDialogClosed);
        EventManager.Instance.Unsubscribe<GameLoaded>(OnGameLoaded);
        KeyConfig.Instance.RemoveHandler("save");
        m_commander = null;
    }

    private void OnQuickSave(string action, KeyCode key)
    {
        if (AllowQuickSave)
        {
            GameSave save = new GameSave();
            // The fixed ID is also the name the snapshot is saved under.
            save.ID = "Quicksave";
            save.Player = "Default";
            save.Location = SceneManager.Instance.CurrentScene.Name;
            save.Difficulty = SaveSystem.Instance.Data.Difficulty;
            save.TotalPlayTime = SaveSystem.Instance.Data.TotalPlayTime;
            save.Turns = SaveSystem.Instance.Data.NumTurns;
            save.Info = new FileData();
            save.Info.FileName = save.ToString();
            save.Info.Extension = ".welrenix";
            save.Info.Directory = SaveManager.Instance.SavePath;

            // Get the scene photo of the screen, scaled down
            Snapshot snapshot = new Snapshot(Camera.allCameras.ToList().Find(c => c.name == "SceneCamera"));
            // At a factor of 0.15, a 1920x1080 capture comes down to about 288x162.
            snapshot.Take(1920, 1080, TextureFormat.RGB24);
            snapshot.Scale(0.15f);
            snapshot.Save(save.ID);
            snapshot.Cleanup();

            SaveSystem.Instance.Save(save);

            // These messages are posted only after SaveSystem.Save returns, so an exception there
            // skips the notification.
            GuiManager.Instance.Post(GuiMessages.NotifyPlayerInitiatedAction);
            GuiManager.Instance.Post<string, bool>(GuiMessages.ShowItemText, DefaultStringGenerator.Instance.GetMessage(DefaultStringGenerator.GAME_SAVED, string.Empty), true);
        }
    }


    private void OnNewGameStarted(EventNewGameStarted theEvent)
    {
        m_inGame = true;
    }

    /// <summary>
    /// Both a new game and a loaded game enable quicksave, and only GameUnloading disables it.
    /// </summary>
    private void OnGameLoaded(GameLoaded theEvent)
    {
        m_inGame = true;
    }

    private void OnGameUnloading(GameUnloading theEvent)
    {
        m_inGame = false;
    }

    /// <summary>
    /// Saving stays blocked from the start of a scene change until its completion event arrives.
    /// </summary>
    private void OnSceneChangeStarted(SceneChangeStartedEvent theEvent)
    {
        m_changingScenes = true;
    }

    private void OnNewSceneLoaded(SceneChangeCompleteEvent theEvent)
    {
        m_changingScenes = false;
    }

    /// <summary>
    /// This is a single flag rather than a counter, so any DialogClosed clears it, whatever other
    /// dialogs remain open.
    /// </summary>
    private void OnDialogLaunched(DialogLaunched theEvent)
    {
        m_inMenu = true;
    }

    private void OnDialogClosed(DialogClosed theEvent)
    {
        m_inMenu = false;
    }

}
