/*
 * Switches the retro camera effects, meaning every CC_Base component currently loaded, on or off
 * from the Options.RetroGraphics boolean setting. A key action flips and saves that setting, and
 * settings events route through CheckSettings to apply it. Cutscenes that disallow camera shaders
 * suppress the effect. A ready transition reapplies the current state to whatever effect
 * components exist at that moment.
 */
using UnityEngine;
using System.Collections.Generic;
using WELRENIX.Main;
using WELRENIX.EventSystem;
using WELRENIX.Input;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;
using WELRENIX.TransitionSystem;

public class RetroModeChecker : MonoBehaviour
{
    private bool m_retroModeOn = false;
    private bool m_inCutScene = false;
    private List<CC_Base> m_retroShaders = new List<CC_Base>();

    private void Start()
    {
        EventManager.Instance.Subscribe<SettingsInitializedEvent>(OnSettingsInitialized);
        EventManager.Instance.Subscribe<SettingsSavedEvent>(OnSettingsSaved);
        EventManager.Instance.Subscribe<CutsceneStartedEvent>(OnCutSceneStarted);
        EventManager.Instance.Subscribe<CutsceneCompletedEvent>(OnCutsceneCompleted);
        EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);
        KeyConfig.Instance.AddHandler("retro", OnTogglePressed);
    }

    private void OnDestroy()
    {
        EventManager.Instance.Unsubscribe<SettingsInitializedEvent>(OnSettingsInitialized);
        EventManager.Instance.Unsubscribe<SettingsSavedEvent>(OnSettingsSaved);
        EventManager.Instance.Unsubscribe<CutsceneStartedEvent>(OnCutSceneStarted);
        EventManager.Instance.Unsubscribe<CutsceneCompletedEvent>(OnCutsceneCompleted);
        EventManager.Instance.Unsubscribe<TransitionReadyEvent>(OnTransitionReady);
        KeyConfig.Instance.RemoveHandler("retro");
    }


    private void OnTogglePressed(string action, KeyCode key)
    {
        BooleanSetting setting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics");
        // The shaders are not touched here. The change takes effect when CheckSettings next runs,
        // for example from a SettingsSavedEvent.
        setting.Value = !setting.Value;
        SettingsManager.Instance.Save();
    }

    private void OnSettingsInitialized(SettingsInitializedEvent theEvent)
    {
        CheckSettings();
    }

    private void OnSettingsSaved(SettingsSavedEvent theEvent)
    {
        CheckSettings();
    }

    private void OnCutSceneStarted(CutsceneStartedEvent theEvent)
    {
        // A cutscene that allows camera shaders leaves this false, so the effects keep following
        // the setting.
        m_inCutScene = !theEvent.AllowCameraShaders;
        SetRetroShader();
    }
    private void OnCutsceneCompleted(CutsceneCompletedEvent theEvent)
    {
        // Only the flag is cleared here. The effects stay off until SetRetroShader next runs, from
        // a ready transition, a retro mode change or another cutscene start.
        m_inCutScene = false;
    }

    private void OnTransitionReady(TransitionReadyEvent theEvent)
    {
        SetRetroShader();
    }

    /// <summary>
    /// Check user settings for retro mode
    /// </summary>
    private void CheckSettings()
    {
        bool setting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroGraphics").Value;

        // SetRetroMode is called only when the setting differs from the current state, so saves
        // that leave the value unchanged do nothing here.
        if (m_retroModeOn)
        {
            if (!setting)
            {
                SetRetroMode(false);
            }
        }
        else if (!m_retroModeOn && setting)
        {
            SetRetroMode(true);
        }
    }

    private void SetRetroMode(bool value)
    {
        m_retroModeOn = value;
        SetRetroShader();
    }

    /// <summary>
    /// Turns the retro shader effect(s) on or off
    /// </summary>
    private void SetRetroShader()
    {
        // The effects are on only when retro mode is on and no shader-blocking cutscene is
        // running. Retro on during such a cutscene gives false.
        bool value = m_retroModeOn && !m_inCutScene;
        // The camera effects of the scenes loaded now.
        m_retroShaders = new List<CC_Base>(FindObjectsOfType<CC_Base>());

        if (m_retroShaders != null)
        {
            foreach (CC_Base script in m_retroShaders)
            {
                if (script != null)
                {
                    script.enabled = value;
                }
            }
        }
    }

}
