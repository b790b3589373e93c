using UnityEngine;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Component for destroying the game object when loaded in builds.
    /// </summary>
    public class LoadBehaviour : MonoBehaviour
    {
        /// <summary>
        /// When set, the object is removed at once; otherwise it survives only in the editor.
        /// </summary>
        public bool DestroyOnLoad = false;
        private void Awake()
        {
            if (DestroyOnLoad)
            {
                Destroy(this.gameObject);
            }
            else
            {
                //This object should not be destroyed in the editor, but it should be destroyed in builds
                this.gameObject.AddComponent<DestroyInBuilds>();                
            }
        }
    }
}
