/*
 * Overwrites a named global state held by SaveSystem with a fixed string and does nothing when the
 * name is unknown; SanityCheck reports a name it cannot find.
 */
using System;
using System.Collections.Generic;
using WELRENIX.Input;
using WELRENIX.Save;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Actions which causes the value of a GlobalState to be set
    /// </summary>
    public class GlobalStateSet : Action
    {
        public string Name;
        public string Value;

        /// <summary>
        /// Value is stored as written with no conversion, so a later GlobalStateAdd on this state
        /// logs a warning and restarts from 0 unless the text is an integer.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            var globalState = SaveSystem.Instance.GetGlobalState(Name);
            if ( globalState != null )
            {
                globalState.Value = Value;
            }
        }

        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (SaveSystem.Instance.GetGlobalState(Name) == null)
                problemStrings.Add("GlobalStateSet - GlobalState " + Name + " not found.");

            return problemStrings;
        }
    }
}
