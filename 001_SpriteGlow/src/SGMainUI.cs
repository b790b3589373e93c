using System.Collections.Generic;
using UnityEngine;
using WELRENIX.GUI;
using WELRENIX.Input;

/// <summary>
/// The game's main interface. The "hide" key turns its panels off and on again; while they are off,
/// the object that a forced-show message names (textBox, thyself, yorick) shows from Start until
/// Finish, or for the given seconds. Hidden objects stay active, so their scripts go on running.
/// </summary>
public class SGMainUI : MainUIController
{
    public GameObject textBox;
    public GameObject thyself;
    public GameObject yorick;

    private bool m_hidden = false;

    /// <summary>
    /// The panels that the hide key turned off, so showing turns on only those.
    /// </summary>
    private List<UIPanel> m_hiddenPanels = new List<UIPanel>();

    /// <summary>
    /// The time until which each forced object shows; a Start holds it until its Finish.
    /// </summary>
    private Dictionary<string, float> m_shownUntil = new Dictionary<string, float>();

    protected override void DoDestroy()
    {
        base.DoDestroy();
        KeyConfig.Instance.RemoveHandler("hide");
        GuiManager.Instance.RemoveHandler<string>(GuiMessages.ForceShowUIObjectStart, OnForceShowStart);
        GuiManager.Instance.RemoveHandler<string>(GuiMessages.ForceShowUIObjectFinish, OnForceShowFinish);
        GuiManager.Instance.RemoveHandler<string, float>(GuiMessages.ForceShowUIObjectTimed, OnForceShowTimed);
    }

    protected override void Setup()
    {
        base.Setup();
        KeyConfig.Instance.AddHandler("hide", OnHidePressed);
        GuiManager.Instance.AddHandler<string>(GuiMessages.ForceShowUIObjectStart, OnForceShowStart);
        GuiManager.Instance.AddHandler<string>(GuiMessages.ForceShowUIObjectFinish, OnForceShowFinish);
        GuiManager.Instance.AddHandler<string, float>(GuiMessages.ForceShowUIObjectTimed, OnForceShowTimed);
    }

    private void OnHidePressed(string action, KeyCode key)
    {
        m_hidden = !m_hidden;
        if (m_hidden)
        {
            foreach (UIPanel panel in GetComponentsInChildren<UIPanel>())
            {
                if (panel.enabled)
                    m_hiddenPanels.Add(panel);
            }
        }
        SetPanels(gameObject, !m_hidden);
        if (!m_hidden)
        {
            m_hiddenPanels.Clear();
            m_shownUntil.Clear();
        }
    }

    protected override void DoUpdate()
    {
        base.DoUpdate();
        foreach (string uiObject in new List<string>(m_shownUntil.Keys))
        {
            if (Time.time < m_shownUntil[uiObject])
                continue;
            // The time is over: the object hides again if the interface is still hidden.
            m_shownUntil.Remove(uiObject);
            GameObject go = GetUIObject(uiObject);
            if (m_hidden && go != null)
                SetPanels(go, false);
        }
    }

    private void OnForceShowStart(string uiObject)
    {
        Show(uiObject, float.MaxValue);
    }

    private void OnForceShowFinish(string uiObject)
    {
        if (m_shownUntil.ContainsKey(uiObject))
            m_shownUntil[uiObject] = Time.time;
    }

    private void OnForceShowTimed(string uiObject, float seconds)
    {
        // A Start still holding the object outlasts the time given.
        float until = Time.time + seconds;
        if (m_shownUntil.ContainsKey(uiObject) && m_shownUntil[uiObject] > until)
            until = m_shownUntil[uiObject];
        Show(uiObject, until);
    }

    /// <summary>
    /// Shows the object until the given time, while the interface is hidden.
    /// </summary>
    private void Show(string uiObject, float until)
    {
        GameObject go = GetUIObject(uiObject);
        if (!m_hidden || go == null)
            return;
        m_shownUntil[uiObject] = until;
        SetPanels(go, true);
    }

    /// <summary>
    /// Turns the hidden panels on this object and under it on or off.
    /// </summary>
    private void SetPanels(GameObject parent, bool visible)
    {
        foreach (UIPanel panel in parent.GetComponentsInChildren<UIPanel>())
        {
            if (m_hiddenPanels.Contains(panel))
                panel.enabled = visible;
        }
    }

    private GameObject GetUIObject(string uiObject)
    {
        switch (uiObject)
        {
            case "textBox": return textBox;
            case "thyself": return thyself;
            case "yorick": return yorick;
            default: return null;
        }
    }
}
