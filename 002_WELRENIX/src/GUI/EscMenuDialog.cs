/*
 * Pause menu with four buttons: resume, options, return to the main menu and quit the application.
 * Going to the menu asks for confirmation through DialogController only when SaveSystem reports
 * unsaved progress, while quitting always asks, with a stronger warning when there is unsaved
 * progress. The dialog destroys its own object if a cutscene or a scene transition starts while it
 * is open.
 */
using UnityEngine;
using WELRENIX.GUI.Objects;
using WELRENIX.Main;
using WELRENIX.Save;
using WELRENIX.EventSystem;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.TransitionSystem;

namespace WELRENIX.GUI
{
  public class EscMenuDialog : DialogBase
  {

    #region Members
    public WelrenixButton QuitButton = null;
    public WelrenixButton ReturnButton = null;
    public WelrenixButton SettingsButton = null;
    public WelrenixButton MenuButton = null;
    #endregion

    #region Base Overrides
    /// <summary>
    /// All four button handlers are wired here, so every button field must be assigned before Awake
    /// or these assignments throw.
    /// </summary>
    protected override void DoAwake()
    {
      base.DoAwake();

      QuitButton.OnClickHandler = OnQuitClicked;
      ReturnButton.OnClickHandler = OnReturnClicked;
      SettingsButton.OnClickHandler = OnSettingsClicked;
      MenuButton.OnClickHandler = OnMenuClicked;
    }

    protected override void AddMessageHandlers()
    {
      base.AddMessageHandlers();
      // Either event ends the menu by destroying its object; RemoveMessageHandlers drops both
      // subscriptions again.
      EventManager.Instance.Subscribe<CutsceneStartedEvent>(OnCutSceneStarted);
      EventManager.Instance.Subscribe<TransitionStartedEvent>(OnTransitionStarted);
    }

    protected override void RemoveMessageHandlers()
    {
      base.RemoveMessageHandlers();
      EventManager.Instance.Unsubscribe<CutsceneStartedEvent>(OnCutSceneStarted);
      EventManager.Instance.Unsubscribe<TransitionStartedEvent>(OnTransitionStarted);
    }

    /// <summary>A cut scene has stated, destroy ourselves</summary>
    /// <param name="theEvent">The event. Represents a cutscene</param>
    private void OnCutSceneStarted(CutsceneStartedEvent theEvent)
    {
      Object.Destroy(gameObject);
    }

    private void OnTransitionStarted(TransitionStartedEvent theEvent)
    {
      Object.Destroy(gameObject);
    }

    #endregion

    #region Callbacks
    private void OnMenuClicked()
    {
      // With unsaved changes, GoToMenu is handed to a confirmation dialog as its callback instead
      // of running at once.
      if (SaveSystem.Instance.IsSaveDirty)
      {
        DialogController.Instance.ShowMessageDialog("MENU", "Your game has not been saved and will be lost. Do you wish to continue?",
          "okcancel", null, GoToMenu);
      }
      else
        GoToMenu();
    }

    private void GoToMenu()
    {
      Hide();
      SceneManager.Instance.LoadMainMenu();
    }

    private void OnSettingsClicked()
    {
      Hide();
      DialogController.Instance.ShowOptionsDialog();
    }

    private void OnReturnClicked()
    {
      // Only this button posts EscMenuClosing; the settings and menu buttons hide the dialog
      // without it.
      EventManager.Instance.Post(new EscMenuClosing());
      Hide();
    }

    private void OnQuitClicked()
    {
      // Quitting always asks first: the full-size dialog carries the unsaved-progress warning, the
      // small one a plain prompt.
      if (SaveSystem.Instance.IsSaveDirty)
      {
        DialogController.Instance.ShowMessageDialog("QUIT", "Your game has not been saved and will be lost. Do you wish to continue?",
          "okcancel", null, KillIt);
      }
      else
      {
        DialogController.Instance.ShowSmallMessageDialog("QUIT", "Are you sure you wish to quit the game?",
          "okcancel", null, KillIt);
      }
    }

    private void KillIt()
    {
      Application.Quit();
    }
    #endregion

    #region Overrides
    /// <summary>
    /// disable all buttons before fading away
    /// </summary>
    public override void Hide()
    {
      // Disabling every button before the base hide means a click landing while the dialog goes
      // away cannot start a second action.
      QuitButton.Mode = WelrenixButton.ButtonMode.Disabled;
      ReturnButton.Mode = WelrenixButton.ButtonMode.Disabled;
      SettingsButton.Mode = WelrenixButton.ButtonMode.Disabled;
      MenuButton.Mode = WelrenixButton.ButtonMode.Disabled;
      base.Hide();
    }
    #endregion

  }
}
