//  //////////////////////////////////////////////
//  NodePositionFinder.cs    
//  Created: 6/28/2013
//  Description: Attach to objects that need to transform into a node with a given id and index.
//  //////////////////////////////////////////////

using System.Collections.Generic;

using WELRENIX.Main;

namespace WELRENIX.Utility
{
    /// <summary>
    /// Moves this object to a node whose ID equals this object's Name.
    /// </summary>
    public class NodePositionFinder : WelrenixBase
    {
        public void FindNode(int index)
        {
            IEnumerable<Node> nodes = GameController.Instance.GetObjects<Node>();
            foreach(var n in nodes)
            {
                // The first match wins; if nothing matches, the object stays where it is.
                if(Name == n.ID && n.Index == index)
                {
                   transform.position = n.transform.position;
                    break;
                }
            }
        }
    }
}
