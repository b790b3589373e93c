/// <summary>
/// Base of the windows drawn with NGUI; it behaves as GuiWindow.
/// </summary>
public abstract class NguiWindow : WELRENIX.GUI.GuiWindow
{
}
