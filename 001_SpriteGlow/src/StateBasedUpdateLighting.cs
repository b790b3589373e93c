/*
 * On start, it checks that either a lighting type or a nonzero fixed value is set, and removes
 * itself otherwise. For a known effect type, it replaces FixedLightingValue with the lighting
 * manager's per-type amount, and for torch and candle it also sets the state names.
 */
using WELRENIX;
using WELRENIX.GameData.Serializables;
using WELRENIX.Main;
using WELRENIX.Utility;
using UnityEngine;

/// <summary>
/// Attach this to an item that changes lighting when its state changes
/// </summary>
[RequireComponent(typeof(WelrenixItem))]
public class StateBasedUpdateLighting : ItemStateChangedListener
{
	public LightingManager.LightingEffectType LightingType = LightingManager.LightingEffectType.NONE;
	public int FixedLightingValue;
	public string OnStateName = string.Empty;
	public string OffStateName = string.Empty;

    public bool LightSourceActive { get; private set; }

	protected override void DoStart()
	{
		// With neither value set there is no light to apply, so only this component is destroyed;
		// the item stays.
		if (LightingType == LightingManager.LightingEffectType.NONE && FixedLightingValue == 0)
		{
			Debugger.Log(Debugger.Severity.WARNING, "The Lighting type isn't set and the lighting value is 0, this StateBasedUpdate cant affect anything");
			Destroy(this);
			return;
		}

		if (LightingType != LightingManager.LightingEffectType.NONE)
		{
			switch (LightingType)
			{
				case LightingManager.LightingEffectType.TORCH:
					FixedLightingValue = LightingManager.Instance.TorchEffectLighting;
					OnStateName = "lit";
					OffStateName = string.Empty;
					break;

				case LightingManager.LightingEffectType.CANDLE:
					FixedLightingValue = LightingManager.Instance.CandleEffectLighting;
					OnStateName = "lit";
					OffStateName = "unlit";
					break;

				// Campfire and outside keep whatever state names were set in the inspector, and
				// only their light value is overridden.
				case LightingManager.LightingEffectType.CAMPFIRE:
					FixedLightingValue = LightingManager.Instance.CampFireEffectLighting;
					break;

				case LightingManager.LightingEffectType.OUTSIDE:
					FixedLightingValue = LightingManager.Instance.OutsideEffectLighting;
					break;
			}
		}

	}

	public override void OnStateChanged(ItemState oldState, ItemState newState)
	{
	}
}
