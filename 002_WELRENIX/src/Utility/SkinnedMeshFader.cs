/*
 * Fades every skinned mesh under the object by writing one alpha into each renderer's material
 * colour. DoAwake collects the meshes once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELRENIX.Utility
{
    public class SkinnedMeshFader : ObjectFader
    {
        private List<SkinnedMeshRenderer> m_meshes = new List<SkinnedMeshRenderer>();

        protected override void DoAwake()
        {
            SkinnedMeshRenderer[] meshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
            m_meshes.AddRange(meshRenderers);
        }

        #region IFader Members

        public override float Alpha
        {
            get
            {
                // Reports the first mesh's alpha, which matches all the others after the setter
                // runs; the list must not be empty.
                return m_meshes[0].renderer.material.color.a;
            }
            set
            {
                foreach (SkinnedMeshRenderer renderer in m_meshes)
                {
                    // Color is a struct, so it is copied, changed and assigned back; assigning to
                    // material.color.a directly does not compile.
                    Color temp = renderer.material.color;
                    temp.a = value;
                    renderer.material.color = temp;
                }
            }
        }

        #endregion
    }
}
