using WELRENIX;

[UnityEngine.AddComponentMenu("WELRENIX/Gui/Windows/Command Window")]
public class CommandWindow : NguiWindow
{
    protected override void AddMessageHandlers()
    {
        base.AddMessageHandlers();
        WELRENIX.GUI.GuiManager.Instance.AddHandler(WELRENIX.GUI.GuiMessages.ShowCommandsWindow, this.OnShowCommandWindow);
    }

    protected override void RemoveMessageHandlers()
    {
        base.RemoveMessageHandlers();
        WELRENIX.GUI.GuiManager.Instance.RemoveHandler(WELRENIX.GUI.GuiMessages.ShowCommandsWindow, this.OnShowCommandWindow);
    }

    private void OnShowCommandWindow()
    {
        base.Show();
    }
}
