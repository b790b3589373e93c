using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Marks the game object to be persistant accross scenes.
    /// This component is used in the root prefab.
    /// </summary>
    public class PersistGameObject : MonoBehaviour
    {
        /// <summary>
        /// Keeps this object and its children alive across scene loads.
        /// </summary>
        private void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
