/*
 * Fades the renderer's material by changing only the alpha of a named colour property. Any
 * exception while reading or writing is logged, and a failed read reports an alpha of 0.
 */
using System;
using UnityEngine;

namespace WELRENIX.Utility
{
    public class StandardFader : ObjectFader
    {
        /// <summary>
        /// A public field, so another colour property of the shader can be faded instead of
        /// "_Color".
        /// </summary>
        public string ColorPropertyName = "_Color";
        
        #region IFader Members

        public override float Alpha
        {
            get
            {
                try
                {
                    Color c = renderer.material.GetColor(ColorPropertyName);
                    return c.a;

                }
                catch (Exception e)
                {
                    Debugger.LogException(e);
                }

                return 0f;
            }
            set
            {
                try
                {
                    Color c = renderer.material.GetColor(ColorPropertyName);
                    c.a = value;
                    renderer.material.SetColor(ColorPropertyName, c);
                }
                catch (Exception e)
                {
                    Debugger.LogException(e);
                }
            }
        }

        #endregion
    }
}
