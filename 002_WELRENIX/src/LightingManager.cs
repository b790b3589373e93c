using System.Collections;
using System.Collections.Generic;
using WELRENIX.Main.Events;
using WELRENIX.TransitionSystem;
using WELRENIX.EventSystem;
using WELRENIX.Save;
using UnityEngine;

/// <summary>
/// A temporary light. Duration 0 with CurrentSceneOnly means it lasts until the scene changes.
/// </summary>
public class TempLightingEffect
{
    public int Value = 0;
    public float Duration = 0;
    public bool CurrentSceneOnly = true;

    public TempLightingEffect(int value, float duration, bool currentSceneOnly)
    {
        Value = value;
        Duration = duration;
        CurrentSceneOnly = currentSceneOnly;
    }
}

public class LightingManager : WELRENIX.Main.WelrenixBase
{
    public enum LightingEffectType
    {
        None,
        Torch,
        Candle,
        CampFire,
        Outside,
        FullLight,
        // The spellings the game scripts use.
        NONE = None, TORCH = Torch, CANDLE = Candle, CAMPFIRE = CampFire, OUTSIDE = Outside
    }

    #region Editor settings
    
    /// <summary>
    /// How much the Torch adds to the lighting level
    /// </summary>
    public int TorchEffectLighting = 10;

    /// <summary>
    /// How much the Candle adds to the lighting level
    /// </summary>
    public int CandleEffectLighting = 5;

    /// <summary>
    /// How much the Campfire adds to the lighting level
    /// </summary>
    public int CampFireEffectLighting = 30;

    /// <summary>
    /// How much the Outside adds to the lighting level
    /// </summary>
    public int OutsideEffectLighting = 20;

    /// <summary>
    /// What level the lighting must be after effects to light up the room.
    /// </summary>
    public int EffectStartPoint = 30;

    /// <summary>
    /// What level the lighting must be after effects to not be considered full
    /// light. This is used in the low light mode for scenes.
    /// </summary>
    public int LowLightPoint = 0;
    #endregion

    #region public methods
    public bool IsLowLight
    {
        // Lighting at or below LowLightPoint counts as low light. With the default of 0, a level
        // of 0 is low and 1 is not.
        get { return RoomLightingLevel > LowLightPoint? false : true; }
    }

    public bool IsFullLight
    {
        // Strictly above EffectStartPoint: with the default of 30, a level of 31 is full light and
        // 30 is not.
        get { return RoomLightingLevel > EffectStartPoint; }
    }
    
    public int RoomLightingLevel
    {
        // While lighting is forced, the forced level replaces both the accumulated level and the
        // UI torch count.
        get { return m_forcedLighting? m_forcedLightingLevel : m_currentLightingLevel + UITorchUseCount; }
    }

    public static LightingManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Adds the effect of a light source to the room lighting level. If the value would
    /// turn the lights on from a fully off state, the fading logic kicks in and
    /// affects the UI and scene.
    /// </summary>
    /// <param name="type">The type of source providing light</param>
    public void UpdateRoomLighting(LightingEffectType type)
    {
        UpdateRoomLighting(type, false, -1);
    }

    /// <summary>
    /// Turns a light on or off with the given effect (or amount) of the room. Specify "off".
    /// </summary>
    /// <param name="type">The type of source providing light</param>
    /// <param name="SourceIsOff">the source is off, so the effect will be removed</param>
    /// <param name="fadeDuration">Fade duration.</param>
    public void UpdateRoomLighting(LightingEffectType type, bool SourceIsOff, float fadeDuration = -1)
    {
        int lightingEffectValue = 0;

        switch (type)
        {
            case LightingEffectType.Torch:
                lightingEffectValue = TorchEffectLighting;
                break;
            case LightingEffectType.Candle:
                lightingEffectValue = CandleEffectLighting;
                break;
            case LightingEffectType.CampFire:
                lightingEffectValue = CampFireEffectLighting;
                break;
            case LightingEffectType.Outside:
                lightingEffectValue = OutsideEffectLighting;
                break;
            // FullLight gives EffectStartPoint + 1, for example 31, the smallest value that counts
            // as full light.
            case LightingEffectType.FullLight:
                //just put it over the light line.
                lightingEffectValue = EffectStartPoint + 1;
                break;
        }

        // Off subtracts the same value that on added, so each source must be switched off once for
        // each time it was switched on.
        if (SourceIsOff)
            UpdateRoomLighting(-lightingEffectValue, fadeDuration);
        else
            UpdateRoomLighting(lightingEffectValue, fadeDuration);
    }

    /// <summary>
    /// Adds/Subtracts a value from the room lighting level. If the value would
    /// turn the lights on from a fully off state, the fading logic kicks in and
    /// affects the UI and scene.
    /// </summary>
    /// <param name="lightValue">Light value.</param>
    public void UpdateRoomLighting(int lightValue, float fadeDuration = -1)
    {
        bool wasFullLight = IsFullLight;

        // The level is a running sum with no clamp, so it can go below zero.
        m_currentLightingLevel += lightValue;
        
        // No event is posted when the room stays in full light. Any other change, including one
        // below the threshold, posts the current level.
        if(wasFullLight && IsFullLight)
        {
            //no need to fire off events, nothing changed
            return;
        }

        UpdateLightingLevel(fadeDuration);
    }

    /// <summary>
    /// Forces the room lighting to a certain level. Specify "off" if the fixture that
    /// is forcing the lighting goes off.
    /// </summary>
    /// <param name="type">light type</param>
    /// <param name="SourceIsOff">source is lit or not. Overrides value being positive or negative</param>
    /// <param name="fadeDuration">Fade duration.</param>
    public void ForceRoomLighting(LightingEffectType type, bool SourceIsOff, float fadeDuration = -1)
    {
        int lightingEffectValue = 0;

        switch (type)
        {
            case LightingEffectType.Torch:
                lightingEffectValue = TorchEffectLighting;
                break;
            case LightingEffectType.Candle:
                lightingEffectValue = CandleEffectLighting;
                break;
            case LightingEffectType.CampFire:
                lightingEffectValue = CampFireEffectLighting;
                break;
            case LightingEffectType.Outside:
                lightingEffectValue = OutsideEffectLighting;
                break;
            case LightingEffectType.FullLight:
                //just put it over the light line.
                lightingEffectValue = EffectStartPoint + 1;
                break;
        }

        // When the source is off, the type does not matter; any forced lighting is ended.
        if (SourceIsOff)
            ForceRoomLightingEnd(fadeDuration);
        else
            ForceRoomLightingStart(lightingEffectValue, fadeDuration);
    }

    /// <summary>
    /// Forces the room lighting to a certain level. Make sure you call
    /// ForceRoomLightingEnd to remove the forced lighting. Multiple calls
    /// will override previous calls.
    /// </summary>
    /// <param name="lightValue">Light value.</param>
    /// <param name="fadeDuration">Fade duration.</param>
    public void ForceRoomLightingStart(int lightValue, float fadeDuration = -1)
    {
        bool wasFullLight = IsFullLight;

        // A new forced level replaces the previous one; forced values do not stack.
        m_forcedLighting = true;
        m_forcedLightingLevel = lightValue;

        if(wasFullLight && IsFullLight)
        {
            //no need to fire off events, nothing changed
            return;
        }

        UpdateLightingLevel(fadeDuration);
    }

    public void ForceRoomLightingEnd(float fadeDuration = -1)
    {
        bool wasFullLight = IsFullLight;

        // The accumulated level kept running while lighting was forced, so ending the force brings
        // back whatever has built up.
        m_forcedLighting = false;

        if(wasFullLight && IsFullLight)
        {
            //no need to fire off events, nothing changed
            return;
        }

        UpdateLightingLevel(fadeDuration);
    }

    /// <summary>
    /// Adds a temporary effect to the room lighting. This lighting will go away after lightDuration
    /// seconds. Negative values can be used to make the room dark temporarily 
    /// (for a light effect to indicate death, damage, or player level progression).
    /// 
    /// A light duration of 0 with currentSceneOnly set to false is ignored, as it would be permanent.
    /// A light dutation of 0 with currentScene only set to true will persist for the rest of the current scene.
    /// A positive light duration with currentSceneOnly set to true will persist for the given duration or the current scene, whicever is shorter.
    /// A positive duration with currentSceneOnly set to false will persist for the given duration.
    /// </summary>
    /// <param name="lightValue">Light value.</param>
    /// <param name="lightDuration">Light duration.</param>
    public void AddTemporaryLight (int lightValue, float lightDuration, bool currentSceneOnly = true)
    {
        // Zero or negative duration with currentSceneOnly false would never be removed, so the
        // call is ignored.
        if (lightDuration <= 0 && !currentSceneOnly)
        {
            WELRENIX.Debugger.LogFormat(WELRENIX.Debugger.Severity.Warning, "AddTemporaryLight called with parameters that would result in a permanent light. Call ignored.");
            return;
        }

        TempLightingEffect tempLight = new TempLightingEffect(lightValue, lightDuration, currentSceneOnly);
        m_temporaryLights.Add(tempLight);
        UpdateRoomLighting(tempLight.Value);
        // With no duration, the light is removed only when the scene changes or the game unloads.
        if (tempLight.Duration > 0)
            StartCoroutine(RemoveTemporaryLight(tempLight));
    }
    #endregion

    /// <summary>
    /// Removes the current temporary light after a specified amount of time.
    /// </summary>
    /// <returns>The current temporary light.</returns>
    /// <param name="tempLight">Temp light info to remove.</param>
    private IEnumerator RemoveTemporaryLight(TempLightingEffect tempLight)
    {
        yield return new WaitForSeconds(tempLight.Duration);

        //make sure the temporary effect is still there
        if (m_temporaryLights.Contains(tempLight))
        {
            UpdateRoomLighting(-tempLight.Value);
            m_temporaryLights.Remove(tempLight);
        }
    }

    ////////////////////////////// function overrides //////////////////////////////
    protected override void DoStart()
    {
        base.DoStart();

        // Only the first instance becomes the singleton. Later instances destroy this component,
        // but their DoDestroy still unsubscribes handlers they never added.
        if (m_instance != null)
        {
            Destroy(this);
        }
        else
        {
            m_instance = this;

            EventManager.Instance.Subscribe<TransitionReadyEvent>(OnTransitionReady);
            EventManager.Instance.Subscribe<GameUnloading>(OnGameUnloading);
            EventManager.Instance.Subscribe<WELRENIX.Main.SceneChangeStartedEvent>(OnSceneChangeStarted);
        }
    }

    protected override void DoDestroy()
    {
        EventManager.Instance.Unsubscribe<TransitionReadyEvent>(OnTransitionReady);
        EventManager.Instance.Unsubscribe<GameUnloading>(OnGameUnloading);
        EventManager.Instance.Unsubscribe<WELRENIX.Main.SceneChangeStartedEvent>(OnSceneChangeStarted);
    }

    private void OnGameUnloading(GameUnloading e)
    {
        // Stops pending removals first so they cannot subtract values that are cleared here.
        StopAllCoroutines();

        foreach (TempLightingEffect effect in m_temporaryLights)
            UpdateRoomLighting(-effect.Value);
        m_temporaryLights.Clear();
        ForceRoomLightingEnd();
    }

    private void OnSceneChangeStarted (WELRENIX.Main.SceneChangeStartedEvent e)
    {
        // Goes backwards so RemoveAt does not skip the following entry.
        for (int i = m_temporaryLights.Count - 1; i >= 0; i--)
        {
            TempLightingEffect tempLight = m_temporaryLights[i];

            if (tempLight.CurrentSceneOnly == true)
            {
                UpdateRoomLighting(-tempLight.Value);
                m_temporaryLights.RemoveAt(i);
            }
        }
    }

#region private implementation

	///<summary>
	/// Sets the UI torch use count. 
	/// The UI torch use count is applied immediately, but will 
	/// not be removed until the torch use count is 0 and reapplied.
	/// </summary>
	/// <param name="useCount">Use count.</param>
	public void SetUITorchUseCount(int useCount)
	{
		bool wasFullLight = IsFullLight;
		
		// The count is added directly to the room level: a level of 20 with a count of 2 gives 22.
		UITorchUseCount = useCount;
		
		if(wasFullLight && IsFullLight)
		{
			//no need to fire off events, nothing changed
			return;
		}
		
		UpdateLightingLevel();
	}

    private void OnTransitionReady(TransitionReadyEvent e)
    {
        // Forced lighting never carries over into a new scene.
        ForceRoomLightingEnd();
        //show a little of the lighting so we always at least know what time of day it is
        EventManager.Instance.PostImmediately(new LightingLevelChangedEvent(0, IsLowLight, 0f));
        EventManager.Instance.Post(new LightingLevelChangedEvent(RoomLightingLevel, IsLowLight, -1));
    }

    private void UpdateLightingLevel(float fadeDuration = -1)
    {
        // Both branches post RoomLightingLevel, which already returns the forced level while
        // forcing is on.
        if (m_forcedLighting) 
            EventManager.Instance.Post(new LightingLevelChangedEvent(m_forcedLightingLevel, IsLowLight, fadeDuration));
        else
			EventManager.Instance.Post(new LightingLevelChangedEvent(RoomLightingLevel, IsLowLight, fadeDuration));
    }
#endregion

    #region Private Data
    
    //holds the current state of the room lighting.
    private int m_currentLightingLevel = 0;

    //holds the UI torch use count, and is used to light the room with the UI
    //torch. This is added to the lightingLevel if set.
    private int UITorchUseCount = 0;

    //hold true if the lighting is being forced by some outside influence
    private bool m_forcedLighting = false;
    private int m_forcedLightingLevel = 0;

    //holds a list of the temporary effects that are being applied.
    private List<TempLightingEffect> m_temporaryLights = new List<TempLightingEffect>();

    //our singleton instance.
    private static LightingManager m_instance;
    #endregion
}
