using System;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which has no effect when executed.
    /// </summary>
    public class Map : Action
    {
        /// <summary>
        /// Intentionally empty. Executing this action changes nothing.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
        }
    }   
}
