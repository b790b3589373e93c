/*
 * Defines the base for conditions tested against interaction data, plus a checklist condition that
 * compares a checklist's checked-entry count with optional bounds. Evaluate reads live progress
 * from StatManager, while SanityCheck only confirms that the checklist definition exists.
 */
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Sprite;
using WELRENIX.Utility;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace WELRENIX.GameData.Serializables
{
    public abstract class ActionCondition
    {
        public abstract bool Evaluate(InteractionData interactionData);

        /// <summary>
        /// The base check reports no problems; subclasses override it to add messages.
        /// </summary>
        public virtual List<string> SanityCheck()
        {
            return new List<string>();
        }
    }

    public class ActionConditionChecklist : ActionCondition
    {
        [XmlElement( "ID" )]
        public string ListID = "";

        public Int32? CheckedCountEqualTo = null;
        public Int32? CheckedCountLessThan = null;
        public Int32? CheckedCountGreaterThan = null;

        /// <summary>
        /// Bounds are tried in the order equal, less, greater, and any bound that is set and
        /// matches makes the result true. With no bound set, or no progress record for ListID, the
        /// result is false. Example: 3 checked entries, CheckedCountEqualTo 2 and
        /// CheckedCountLessThan 5 gives true through the second test.
        /// </summary>
        public override bool Evaluate(InteractionData interactionData)
        {
            bool didEvaluate = false;
            ChecklistProgress targetChecklist = StatManager.Instance.GetChecklistProgress( ListID );
            if ( targetChecklist != null )
            {
                int checklistItemCount = targetChecklist.CheckedEntries.Count;
                if ( CheckedCountEqualTo != null && checklistItemCount == CheckedCountEqualTo )
                    didEvaluate = true;
                else if ( CheckedCountLessThan != null && checklistItemCount < CheckedCountLessThan )
                    didEvaluate = true;
                else if ( CheckedCountGreaterThan != null && checklistItemCount > CheckedCountGreaterThan )
                    didEvaluate = true;
            }
            return didEvaluate;
        }

        public override List<string> SanityCheck()
        {
            var problemStrings = new List<string>();

            // An empty ListID produces no message and is not looked up.
            if ( !String.IsNullOrEmpty( ListID ) )
            {
                Checklist targetChecklist = StatManager.Instance.GetChecklist( ListID );
                if ( targetChecklist == null )
                    problemStrings.Add( "ConditionChecklist - Checklist " + ListID + " not found." );
            }

            return problemStrings;
        }
    }

}
