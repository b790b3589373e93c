//  //////////////////////////////////////////////
//  Node.cs    
//  Created: 6/28/2013
//  Description: Acts as a node that can be referenced when positioning objects in relation
//  to the player.
//  //////////////////////////////////////////////

using UnityEngine;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Marks a position, identified by ID and Index, that objects can be moved to.
    /// </summary>
    public class Node : WelrenixBase
    {
        public string ID = string.Empty;
        /// <summary>
        /// Indices are matched exactly, and the default is 1.
        /// </summary>
        public int Index = 1;
    }
}
