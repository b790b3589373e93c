/*
 * Shows only the child ItemGraphic whose StateID equals the given state and disables every other
 * one.
 */
using System.Collections.Generic;
using WELRENIX.Input;

namespace WELRENIX.Main
{
    public class SceneGraphicHandler : WelrenixBase
    {
        private List<ItemGraphic> m_graphics = new List<ItemGraphic>();

        protected override void DoAwake()
        {
            // Collected once at Awake, so graphics added later are never in the list and
            // UpdateState leaves them alone.
            m_graphics.AddRange( GetComponentsInChildren<ItemGraphic>() );
        }

        public void UpdateState( string newState )
        {
            foreach ( ItemGraphic graphic in m_graphics )
            {
                if ( graphic.StateID == newState )
                {
                    graphic.Enable( true, 0f );
                }
                else
                {
                    graphic.Enable( false, 0f );
                }
            }
        }
    }
}
