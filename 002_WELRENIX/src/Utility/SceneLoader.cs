using System.Collections;
using WELRENIX.Main;

using UnityEngine;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Allows a scene to be loaded and notifies the SceneManager when its ready.
    /// </summary>
    public class SceneLoader : WelrenixBase
    {
        /// <summary>
        /// Unity 3.x/4.x-era loading API; the operation stays held until activation.
        /// </summary>
        private AsyncOperation m_operation;

        #region WelrenixBase Overrides
        protected override void DoAwake()
        {
            DontDestroyOnLoad(this.gameObject);
        }
        #endregion

        public bool Ready
        {
            get;
            private set;
        }

        /// <summary>
        /// Loads the specified scene by index.
        /// </summary>
        /// <param name="index">The index.</param>
        public void Load(int index)
        {
            // The coroutine runs on this object, which survives the load because of
            // DontDestroyOnLoad.
            m_operation = Application.LoadLevelAsync(index);
            StartCoroutine(LoadRoutine());
        }

        /// <summary>
        /// Loads the specified scene by its name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void Load(string name)
        {
            m_operation = Application.LoadLevelAsync(name);
            StartCoroutine(LoadRoutine());
        }

        /// <summary>
        /// Activates the loaded scene.
        /// </summary>
        public void Activate()
        {
            if(m_operation != null)
            {
                m_operation.allowSceneActivation = true;
            }
        }

        /// <summary>
        /// Cleans up this scene loader.
        /// </summary>
        public void Cleanup()
        {
            m_operation = null;
            StopAllCoroutines();
            Destroy(this.gameObject);
        }

        /// <summary>
        /// Wait for the scene to be ready.
        /// When done notify the scene manager.
        /// </summary>
        private IEnumerator LoadRoutine()
        {
            //If we are loading a scene that doesn't exist, m_operation will be null
            if (m_operation != null)
            {
                //Do not allow the new scene to switch yet.
                m_operation.allowSceneActivation = false;
                // With activation turned off, progress stops at 0.9, so reaching 0.9 means loaded
                // and waiting for Activate.
                while(m_operation.progress < 0.9f) 
                {
                    yield return null;
                }
            }

            Ready = true;
            // The scene manager is notified even when the scene did not exist, in which case
            // Activate does nothing.
            WELRENIX.Main.SceneManager.Instance.OnSceneReady(this);
        }
    }
}
