using UnityEngine;
using WELRENIX.Main;
using WELRENIX.GameData.Serializables;

namespace WELRENIX.Utility
{ 
    /// <summary>
    /// For an item with a state machine. This component
    /// listens to state change events of the item.
    /// </summary>
    public abstract class ItemStateChangedListener : WelrenixBase
    {
        /// <summary>
        /// Receives both the previous and the new state of the item.
        /// </summary>
        public abstract void OnStateChanged(ItemState oldState, ItemState newState);
    }
}
