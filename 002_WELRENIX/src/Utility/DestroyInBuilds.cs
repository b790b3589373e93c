using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Componenet for destroying the game object in builds.
    /// </summary>
    public class DestroyInBuilds : MonoBehaviour
    {
        /// <summary>
        /// Removes editor-only objects from player builds.
        /// </summary>
        private void Awake()
        {
            if (Application.isEditor == false)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
