/*
 * Flips a named global state held by SaveSystem between the strings "on" and "off".
 */
using System;
using System.Collections.Generic;
using WELRENIX.Input;
using WELRENIX.Save;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Actions which causes the value of a GlobalState to be toggled between "on" and "off"
    /// </summary>
    public class GlobalStateToggle : Action
    {
        public string Name;

        /// <summary>
        /// Only an exact, case-sensitive "on" becomes "off"; every other value, "On" included,
        /// becomes "on". An unknown Name does nothing.
        /// </summary>
        public override void Execute(InteractionData interactionData)
        {
            var globalState = SaveSystem.Instance.GetGlobalState(Name);
            if (globalState != null)
            {
                if (globalState.Value == "on")
                {
                    globalState.Value = "off";
                }
                else
                {
                    globalState.Value = "on";
                }
            }
        }

        /// <summary>
        /// Returns one problem message on every call, so checks flag each use of this action.
        /// </summary>
        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();
            problemStrings.Add("AddItem - This Action is deprecated or undefined");
            return problemStrings;
        }
    }
}
