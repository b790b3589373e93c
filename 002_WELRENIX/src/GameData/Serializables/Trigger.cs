/*
 * Posts an EventTrigger carrying its configured name through EventManager; SanityCheck returns a
 * problem message on every call, so checks flag each use.
 */
using System;
using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// Action which posts a named trigger event.
    /// </summary>
    public class Trigger : Action
    {
        public string Name;

        public override void Execute( InteractionData interactionData )
        {
            EventManager.Instance.Post( new EventTrigger( Name ) );
        }
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();
            problemStrings.Add("Trigger - This Action is deprecated or undefined");
            return problemStrings;
        }
    }   
}
