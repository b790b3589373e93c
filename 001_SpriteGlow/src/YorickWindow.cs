/*
 * Window whose panel disabler is switched off at start and switched on when the GUI manager posts
 * ShowHintButton.
 */
using WELRENIX.GUI;
using WELRENIX.Main;
using UnityEngine;

public class YorickWindow : NguiWindow
{
    public PanelDisabler m_disabler;
    public WelrenixInterfaceItem m_item;

    protected override void DoStart()
    {
        base.DoStart();
        m_disabler.SetActive(false);
    }

    protected override void AddMessageHandlers()
    {
        base.AddMessageHandlers();
        // The same OnShow is removed in RemoveMessageHandlers, so the registration pairs off.
        GuiManager.Instance.AddHandler(GuiMessages.ShowHintButton, OnShow);
    }

    protected override void RemoveMessageHandlers()
    {
        base.RemoveMessageHandlers();
        GuiManager.Instance.RemoveHandler(GuiMessages.ShowHintButton, OnShow);
    }

    void OnShow()
    {
        m_disabler.SetActive(true);
    }
}
