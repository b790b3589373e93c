using WELRENIX.Main;
using UnityEngine;

/// <summary>
/// Updates the lighting at the start of the scene and removes it at the end of the scene
/// </summary>
public class AutoUpdateLighting : WelrenixBase
{
    public LightingManager.LightingEffectType LightingType = LightingManager.LightingEffectType.NONE;
    public int FixedLightingValue;

    #region WelrenixBase overrides

    /// <summary>
    /// Called when an instance of the script is started
    /// </summary>
    protected override void DoStart()
    {
        // An effect type takes priority; the fixed value is used only when the type is NONE.
        if (LightingType != LightingManager.LightingEffectType.NONE)
        {
            LightingManager.Instance.UpdateRoomLighting(LightingType);
        }
        else
        {
            LightingManager.Instance.UpdateRoomLighting(FixedLightingValue);
        }

    }

    /// <summary>
    /// Called when this object is destroyed
    /// </summary>
    protected override void DoDestroy()
    {
        if (LightingType != LightingManager.LightingEffectType.NONE)
        {
            // The second argument marks removal of the effect added in DoStart.
            LightingManager.Instance.UpdateRoomLighting(LightingType, true);
        }
        else
        {
            // Subtracts the same amount added in DoStart so the room level returns to where it
            // was, e.g. 5 then minus 5.
            LightingManager.Instance.UpdateRoomLighting(-FixedLightingValue);
        }
        
    }
    #endregion
}
