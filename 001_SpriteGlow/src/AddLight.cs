/*
 * Scene action that asks the lighting manager for a temporary light change when executed, passing
 * its inspector-set strength, duration and scene scope unchanged.
 */
using WELRENIX.Animation;
using WELRENIX.EventSystem;
using WELRENIX.GameData.Assets.Animations;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility.Extensions;
using UnityEngine;

public class AddLight : Action
{
    public int Value = 10;
    public float Duration = 1.0f;
    public bool CurrentSceneOnly = true;
    
    public override void Execute(InteractionData interactionData)
    {
        LightingManager.Instance.AddTemporaryLight(Value, Duration, CurrentSceneOnly);
    }
}
