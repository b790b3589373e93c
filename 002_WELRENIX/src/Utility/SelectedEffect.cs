using System.Collections.Generic;

using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Generic class to detect when an ItemGraphic is begin selected for interaction. 
    /// When selected an effect should be used to notify the player. If there are 
    /// multiple ItemGraphics for the item then all ItemGraphics should be selected. 
    /// </summary>
    public abstract class SelectedEffect : MonoBehaviour
    {
        /// <summary>
        /// Lets an item's graphics be highlighted while the item is selected.
        /// </summary>
        public abstract bool isOn { get; }
        public abstract void Enable();
        public abstract void Disable();
        public abstract void Initialize(IEnumerable<ItemGraphic> graphics);
    }
}
