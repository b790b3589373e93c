/*
 * Switches the text window between its normalized, maximized and hidden states in response to GUI
 * messages, the "more" key and settings events. SetState deactivates the current state at
 * TextSpeed and activates the new one at PopInSpeed. Item text goes to the normalized state, and
 * also to the maximized history when asked. While the normalized state requires click-to-continue,
 * hide and maximize requests are ignored. The Options.RetroText setting selects the normalized
 * state's writer at start and whenever settings are initialized or saved.
 */
using System;
using WELRENIX.GameData.Serializables;
using WELRENIX.GUI.Windows.States;
using WELRENIX.Input;
using WELRENIX.GUI;
using WELRENIX.State;
using WELRENIX.Settings.Serializables;
using WELRENIX.Settings;
using WELRENIX.EventSystem;
using WELRENIX.Collections;
using WELRENIX.Sound;
using WELRENIX.GameData.XmlManagement;
using WELRENIX.GameData;
using Standard;
using UnityEngine;

public class TextWindowController : NguiWindow
{
    public TextBoxMaximized MaximizedState;
    public TextBoxNormalized NormalizedState;
    public TextBoxHidden HiddenState;   
    
    public TextBoxState CurrentState;
    
    public float PopInSpeed = 1f;
    public float TextSpeed = 0.5f;
    
    public string MaximizeSound = string.Empty;
    public string MinimizeSound = string.Empty;
    public string ButtonClickSound = string.Empty;

    // Use this for initialization
    
    protected override void DoStart()
    {
        base.DoStart();
        
        // Each clip is loaded only if the sound manager does not already hold it.
        if (!SoundManager.Instance.isClipAlreadyLoaded(MaximizeSound))
        {
            SoundManager.Instance.LoadClip(MaximizeSound);
        }
            
        if (!SoundManager.Instance.isClipAlreadyLoaded(MinimizeSound))
        {
            SoundManager.Instance.LoadClip(MinimizeSound);
        }
        
        if (!SoundManager.Instance.isClipAlreadyLoaded(ButtonClickSound))
        {
            SoundManager.Instance.LoadClip(ButtonClickSound);
        }
        
        // Runs before the first SetState, so a swap to the retro writer has already been
        // requested.
        CheckSettings();
        
        // All three states are deactivated first so their buttons and panels start off; then
        // NormalizedState is made current through SetState.
        MaximizedState.SetInactive(TextSpeed);
        NormalizedState.SetInactive(TextSpeed);
        HiddenState.SetInactive(TextSpeed);
        
        SetState(NormalizedState);
    }
    
    public void OnClick()
    {
        // Unity's bool check is false for a null or destroyed state.
        if (CurrentState)
        {
            CurrentState.ProcessClick();
        }
    }
    
    protected override void AddMessageHandlers()
    {
        base.AddMessageHandlers();
        
        GuiManager.Instance.AddHandler(GuiMessages.ShowItemTextWindow, OnShowItemTextWindow);
        GuiManager.Instance.AddHandler(GuiMessages.HideItemTextWindow, OnHideItemTextWindow);
        GuiManager.Instance.AddHandler<string, bool>(GuiMessages.ShowItemText, OnShowItemText);
        GuiManager.Instance.AddHandler(GuiMessages.ClearItemText, OnClearItemText);
        GuiManager.Instance.AddHandler(GuiMessages.MaximizeItemText, OnMaximizeItemText);
        GuiManager.Instance.AddHandler(GuiMessages.MinimizeItemText, OnMinimizeItemText);
        GuiManager.Instance.AddHandler(GuiMessages.ToggleItemTextSize, OnToggleItemText);
        GuiManager.Instance.AddHandler(GuiMessages.NotifyPlayerInitiatedAction, OnNotifyPlayerInitiatedAction);
        GuiManager.Instance.AddHandler(GuiMessages.RequireClickToContinue, OnRequireClickToContinue);
        GuiManager.Instance.AddHandler<string>(GuiMessages.ToggleInventory, OnInventoryToggeled);
        
        // The "more" key goes to the same ProcessClick as a click on the window.
        KeyConfig.Instance.AddHandler("more", OnAdvanceText);
        
        EventManager.Instance.Subscribe<SettingsInitializedEvent>(OnSettingsInitialized);
        EventManager.Instance.Subscribe<SettingsSavedEvent>(OnSettingsSaved);
    }

    protected override void RemoveMessageHandlers()
    {
        base.RemoveMessageHandlers();
        
        GuiManager.Instance.RemoveHandler(GuiMessages.ShowItemTextWindow, OnShowItemTextWindow);
        GuiManager.Instance.RemoveHandler(GuiMessages.HideItemTextWindow, OnHideItemTextWindow);
        GuiManager.Instance.RemoveHandler<string, bool>(GuiMessages.ShowItemText, OnShowItemText);
        GuiManager.Instance.RemoveHandler(GuiMessages.ClearItemText, OnClearItemText);
        GuiManager.Instance.RemoveHandler(GuiMessages.MaximizeItemText, OnMaximizeItemText);
        GuiManager.Instance.RemoveHandler(GuiMessages.MinimizeItemText, OnMinimizeItemText);
        GuiManager.Instance.RemoveHandler(GuiMessages.ToggleItemTextSize, OnToggleItemText);
        GuiManager.Instance.RemoveHandler(GuiMessages.NotifyPlayerInitiatedAction, OnNotifyPlayerInitiatedAction);
        GuiManager.Instance.RemoveHandler(GuiMessages.RequireClickToContinue, OnRequireClickToContinue);
        GuiManager.Instance.RemoveHandler<string>(GuiMessages.ToggleInventory, OnInventoryToggeled);

        KeyConfig.Instance.RemoveHandler("more");

        EventManager.Instance.Unsubscribe<SettingsInitializedEvent>(OnSettingsInitialized);
        EventManager.Instance.Unsubscribe<SettingsSavedEvent>(OnSettingsSaved);
    }

    private void OnSettingsInitialized(SettingsInitializedEvent theEvent)
    {
        CheckSettings();
    }

    private void OnSettingsSaved(SettingsSavedEvent theEvent)
    {
        CheckSettings();
    }

    private void CheckSettings()
    {
        // If the setting does not exist, the current writer is kept.
        BooleanSetting setting = SettingsManager.Instance.GetSetting<BooleanSetting>("Options.RetroText");    
        if (setting != null)
        {
            NormalizedState.SetRetroMode(setting.Value);
        }
    }

    private void SetState(TextBoxState newState)
    {
        // Requesting the current state does nothing, so repeated show messages do not re-tween or
        // replay activation.
        if (CurrentState != newState)
        {
            if (CurrentState != null)
            {
                CurrentState.SetInactive(TextSpeed);
            }
            
            CurrentState = newState;
            
            if (CurrentState != null)
            {
                CurrentState.SetActive(PopInSpeed);
            }
        }        
    }

    private void OnShowItemTextWindow()
    {
        if (MaximizeSound != string.Empty)
        {
            SoundManager.Instance.Play(MaximizeSound);
        }

        SetState(NormalizedState);
    }

    private void OnHideItemTextWindow()
    {
        // Hiding is refused while a click is pending, so the text the player must acknowledge
        // stays on screen.
        if (NormalizedState.ClickToContinueRequired)
        {
            return;
        }
        
        if (MinimizeSound != string.Empty)
        {
            SoundManager.Instance.Play(MinimizeSound);
        }

        SetState(HiddenState);
    }

    private void OnShowItemText(string text, bool showInMaximized)
    {
        // Empty text is ignored, so this path never clears the box; OnClearItemText does that.
        if (text == string.Empty)
        {
            return;
        }
        SetState(NormalizedState);

        if (showInMaximized)
        {
            // The history is updated even though the maximized state is not current; it is shown
            // on the next maximize.
            MaximizedState.AddMessage(text);
        }

        NormalizedState.AddMessage(text);
    }

    private void OnClearItemText()
    {
        NormalizedState.ClearText();
    }

    private void OnMaximizeItemText()
    {
        // Maximizing is blocked while click-to-continue is pending; minimizing is not.
        if (NormalizedState.ClickToContinueRequired)
        {
            return;
        }
        
        if (ButtonClickSound != string.Empty)
        {
            SoundManager.Instance.Play(ButtonClickSound);
        }
        if (MaximizeSound != string.Empty)
        {
            SoundManager.Instance.Play(MaximizeSound);
        }

        SetState(MaximizedState);
    }

    private void OnMinimizeItemText()
    {
        if (ButtonClickSound != string.Empty)
        {
            SoundManager.Instance.Play(ButtonClickSound);
        }
        if (MinimizeSound != string.Empty)
        {
            SoundManager.Instance.Play(MinimizeSound);
        }

        SetState(NormalizedState);
    }

    private void OnToggleItemText()
    {
        // Any state other than maximized, including hidden, toggles to maximized.
        if (CurrentState != MaximizedState)
        {
            OnMaximizeItemText();
        }
        else
        {
            OnMinimizeItemText();
        }
    }
    
    private void OnNotifyPlayerInitiatedAction()
    {
        NormalizedState.PlayerInitiatedAction();
    }

    private void OnRequireClickToContinue()
    {
        // The normalized state is made current first, so the continue marker that
        // ForceClickToContinue turns on is visible.
        SetState(NormalizedState);
        NormalizedState.ForceClickToContinue();
    }

    private void OnAdvanceText(string action, KeyCode key)
    {
        if (CurrentState)
        {
            CurrentState.ProcessClick();
        }
    }
    
    private void OnInventoryToggeled(string category)
    {
        // Only the "active" inventory category collapses a maximized box back to normal size.
        if (category == "active" && CurrentState == MaximizedState)
        {            
            SetState(NormalizedState);
        }
    }
}
