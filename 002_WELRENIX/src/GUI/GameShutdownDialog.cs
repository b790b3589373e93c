/*
 * Single-button dialog that quits the application, first asking for confirmation through
 * DialogController when SaveSystem reports unsaved progress.
 */
using WELRENIX.GUI.Objects;
using WELRENIX.Save;

namespace WELRENIX.GUI
{
  public class GameShutdownDialog : DialogBase 
  {
    #region Members
    public WelrenixButton ShutDownButton = null;
    #endregion

    #region Base Overrides
    protected override void DoAwake()
    {
      base.DoAwake();
      ShutDownButton.OnClickHandler = OnShutDown;
    }

    #endregion

    #region Callbacks
    private void OnShutDown()
    {
      // This dialog is hidden in both branches, before any confirmation is shown or the
      // application quits.
      Hide();

      if (SaveSystem.Instance.IsSaveDirty)
      {
        DialogController.Instance.ShowMessageDialog("QUIT", "Your game has not been saved and will be lost. Do you wish to continue?",
          "okcancel", null, KillIt);
      }
      else
        KillIt();
    }

    private void KillIt()
    {
      UnityEngine.Application.Quit();
    }
    #endregion
  }
}
