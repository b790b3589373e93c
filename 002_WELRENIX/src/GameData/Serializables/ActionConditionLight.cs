using WELRENIX.Input;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Compares the current room lighting level (torches and forced lighting included).
    /// </summary>
    public class ActionConditionLight : ActionConditionValue
    {
        public override bool Evaluate(InteractionData interactionData)
        {
            // False while no LightingManager exists.
            return LightingManager.Instance != null && Compare(LightingManager.Instance.RoomLightingLevel);
        }
    }
}
