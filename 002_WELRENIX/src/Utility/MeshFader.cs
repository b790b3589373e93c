//  //////////////////////////////////////////////
//  MeshFader.cs    
//  Created: 6/25/2013
//  Description: An object fader that fades meshes.
//  //////////////////////////////////////////////

using System.Collections.Generic;

using UnityEngine;

using WELRENIX.Animation;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Fades this object and its children by setting the alpha of each MeshRenderer's material
    /// colour.
    /// </summary>
    public class MeshFader : ObjectFader
    {
        private List<MeshRenderer> m_meshes = new List<MeshRenderer>(); 

        /// <summary>
        /// The renderers are collected once at awake, so renderers added later are not faded.
        /// </summary>
        protected override void DoAwake()
        {
            MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
            m_meshes.AddRange(meshes);
        }

        #region ObjectFader Overrides
        public override float Alpha
        {
            get
            {
                // Reading returns the alpha of the first renderer only, while setting gives the
                // same alpha to every collected renderer.
                return m_meshes[0].renderer.material.color.a;
            }
            set
            {
                foreach(var mesh in m_meshes)
                {
                    Color color = mesh.material.color;
                    color.a = value;
                    mesh.material.color = color;
                }
            }
        }
        #endregion
    }
}
