using System;
using WELRENIX.GameData;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which sets the value of a statistic.
    /// </summary>
    public class StatSet : Action
    {
        /// <summary>
        /// The name of the statistic to set.
        /// </summary>
        public string Name;
        public int Value;

        public override void Execute( InteractionData interactionData )
        {
            // The value is overwritten rather than added to.
            StatManager.Instance.SetStatValue( Name, Value );
        }
    }
}
