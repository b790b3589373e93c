#region Using Statements
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using WELRENIX.Input;
using WELRENIX.Main;
#endregion

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// One XML interaction: a command, an optional activator and state, and the actions it runs.
    /// </summary>
    public class Interaction
    {
        #region Properties
        public bool InverseAllowed
        {
            // Any value other than "no" allows the inverse, including "only".
            get { return Inverse != InverseType.no; }
        }

        public bool InverseOnly
        {
            get { return Inverse == InverseType.only; }
        }
        #endregion

        [XmlAttribute("command")]
        public string Command;

        [XmlAttribute("activator")]
        public string Activator;

        [XmlAttribute("state")]
        public string ActivatorState = string.Empty;

        [XmlAttribute("type")]
        public string ActivatorType;

        [XmlAttribute("allowInverse")]
        public InverseType Inverse = InverseType.no;

        [XmlElement("TurnCost")]
        public int? TurnCost = null;

        [XmlElement("UpdateChecklists")]
        public bool UpdateChecklists = true;

        [XmlElement("Action")]
        public List<Action> Actions = new List<Action>();

        #region Methods
        public List<Action> GetValidActions(InteractionData interactionData)
        {
            List<Action> validActions = new List<Action>();

            // Gather all actions that are valid
            foreach (Action a in Actions)
                validActions.AddRange(a.ValidActions(interactionData));

            return validActions;
        }

        public List<string> SanityCheck()
        {
            List<string> errors = new List<string>();

            // Check if the action type is valid
            try
            {
                // Parsing is case-sensitive; an empty or null Command fails and is reported.
                var command = (CommandType)Enum.Parse(typeof(CommandType), Command);
            }
            catch
            {
                errors.Add("Command - Invalid CommandType: " + Command);
            }

            // Check if the Activator exists
            if (!string.IsNullOrEmpty(Activator) && Activator != "anyitem" && Activator != "self")
            {
                // The same ID is looked up as both an item and a scene; a match on either one is
                // enough.
                Item activitorItem = ItemManager.Instance.GetItem(Activator);
                Scene activitorScene = SceneManager.Instance.GetScene(Activator);

                // Different names are required for each type
                if(activitorItem == null && activitorScene == null)
                    errors.Add("Activator - Object " + Activator + " not found");
                // These checks can only be done for items and scenes
                else if (!string.IsNullOrEmpty(ActivatorState) &&
                         ((activitorItem != null && activitorItem.GetState(ActivatorState) == null) ||
                          (activitorScene != null && activitorScene.GetState(ActivatorState) == null)))
                    errors.Add("ActivatorState - State " + ActivatorState + " not found");
            }

            // Check if the actions given would be executed on the Primary item
            foreach (Action a in Actions)
            {
                // Each action's own errors are collected as well as the rule checks for the
                // interaction.
                errors.AddRange(a.SanityCheck());

                // Check if the action is Primary and refers to itself
                if (Activator == "self" && a.Primary)
                    errors.Add("Primary == true && Activator == self");
            }

            // Complete the message to state which Interactions failed and put some padding on the messages
            if (errors.Count > 0)
            {
                // Pad actions
                for (int i = 0; i < errors.Count; i++)
                    errors[i] = "    " + errors[i];

                // Provide interaction name
                errors.Insert(0, "Interaction " + Command + " - " + Activator + " - " + ActivatorState + " - " + ActivatorType + " failed the sanity check");
            }

            // Empty when there are no errors; otherwise the first line names the interaction and
            // the rest are indented.
            return errors;
        }
        #endregion
    }
}
