/*
 * Adds a signed integer to a named global state held by SaveSystem and stores the sum back as a
 * string; SanityCheck reports a name that SaveSystem cannot find.
 */
using System;
using System.Collections.Generic;
using WELRENIX.Input;
using WELRENIX.Save;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Actions which causes the value of a GlobalState to be incremented/decremented by an integer amount
    /// a value in XML of 1 or -1 will yeild Increment or Decrement behavior
    /// </summary>
    public class GlobalStateAdd : Action
    {
        public string Name;
        public int Value;

        /// <summary>
        /// An unknown Name does nothing. A stored value that fails to convert is logged and counted
        /// as 0, and the finally block still writes the sum. Example: "7" with Value -1 becomes
        /// "6"; "abc" with Value 2 becomes "2".
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            var globalState = SaveSystem.Instance.GetGlobalState(Name);
            if (globalState != null)
            {
                int integerValue = 0;
                try
                {
                    integerValue = Convert.ToInt32(globalState.Value);

                }
                catch (Exception convertException)
                {
                    Debugger.LogFormat(Debugger.Severity.Warning, "GlobalStateAdd::Execute - Existing value of GlobalState {0} could not be converted to an integer value. Value set to 0.", globalState.ID);
                    Debugger.LogException(convertException);
                }
                finally
                {
                    integerValue += Value;
                    globalState.Value = integerValue.ToString();
                }
            }
        }

        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            if (SaveSystem.Instance.GetGlobalState(Name) == null)
                problemStrings.Add("GlobalStateAdd - GlobalState " + Name + " not found.");

            return problemStrings;
        }
    }
}
