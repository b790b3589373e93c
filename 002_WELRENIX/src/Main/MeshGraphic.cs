/*
 * ItemGraphic variant that drives every MeshRenderer in its own hierarchy instead of a single
 * renderer, collected once in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELRENIX.Main
{
    public class MeshGraphic : ItemGraphic
    {
        private void Awake()
        {
            MeshRenderer[] meshRends = GetComponentsInChildren<MeshRenderer>();

            m_meshRenderers.AddRange(meshRends);
        }

        /// <summary>
        /// Ignores the duration and bypasses SetAlpha, so no fade happens and both flags switch at
        /// once.
        /// </summary>
        public override void Enable(bool enable, float duration)
        {
            isClickable = enable;
            m_meshRenderers.ForEach(mr => mr.renderer.enabled = enable);
        }


        public override bool isVisible
        {
            get
            {
                // Visibility is read from the first renderer only, and with no renderers it
                // reports false.
                if(m_meshRenderers.Count > 0)
                {
                    return m_meshRenderers[0].renderer.enabled;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                m_meshRenderers.ForEach(mr => mr.renderer.enabled = value);
            }
        }
        
        #region private members
        private List<MeshRenderer> m_meshRenderers = new List<MeshRenderer>();
        #endregion
    }
}
