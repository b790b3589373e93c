using System.Collections.Generic;
using WELRENIX.Input;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Tests the interaction being run: its command name and its primary and secondary object
    /// IDs. Only the fields that are set are tested, and all of them must match.
    /// </summary>
    public class ActionConditionInteraction : ActionCondition
    {
        public string Command = "";
        public string PrimaryID = "";
        public string SecondaryID = "";

        public override bool Evaluate(InteractionData interactionData)
        {
            return (string.IsNullOrEmpty(Command) || Command == interactionData.Command.ToString()) &&
                (string.IsNullOrEmpty(PrimaryID) || PrimaryID == interactionData.PrimaryItem) &&
                (string.IsNullOrEmpty(SecondaryID) || SecondaryID == interactionData.SecondaryItem);
        }

        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            if (!string.IsNullOrEmpty(Command) && !System.Enum.IsDefined(typeof(CommandType), Command))
                warnings.Add("ConditionInteraction - Command " + Command + " not valid.");
            return warnings;
        }
    }
}
