using System;
using WELRENIX;
using WELRENIX.EventSystem;
using WELRENIX.Save;
using WELRENIX.Utility;
using UnityEngine;

[AddComponentMenu("WELRENIX/Gui/Windows/Full Screen Effects")]
internal class FullScreenEffects : NguiWindow
{
    public float counter = 50f;

    public int startFadeValue = 10;
    public ObjectFader Darkener;
    public Camera GameCamera;
    private float currentIntensityValue;

    protected override void AddMessageHandlers()
    {
        base.AddMessageHandlers();
        EventManager.Instance.Subscribe<TurnCountChanged>(this.onTurnCountUpdated);
    }

    protected override void RemoveMessageHandlers()
    {
        base.RemoveMessageHandlers();
        EventManager.Instance.Unsubscribe<TurnCountChanged>(this.onTurnCountUpdated);
    }

    protected override void DoStart()
    {
        base.DoStart();
        this.Darkener.Alpha = 0f;
        if (this.GameCamera == null)
        {
            this.GameCamera = Camera.main;
        }
    }

    private void onTurnCountUpdated(TurnCountChanged theEvent)
    {
        this.counter -= theEvent.Difference;
        // No overlay until the counter falls to startFadeValue, then full when it reaches 0.
        this.currentIntensityValue = Mathf.Clamp01((this.startFadeValue - this.counter) / this.startFadeValue);
        this.GameCamera.GetComponent<ScreenOverlay>().intensity = this.currentIntensityValue;
    }
}
