using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Input;


namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Container for an ActionCondition and any associated HintContainers evaluated with the condition
    /// if the condition is met, hints come from ConditionMet, else they come from ConditionFailed.
    /// </summary>
    public class ConditionalHint
    {
        /// <summary>
        /// The ActionCondition that should be evaluated
        /// </summary>
        public ActionConditionAll Condition = new ActionConditionAll();

        /// <summary>
        /// HintContainer that should be added if Condition evaluates true
        /// </summary>
        [XmlElement("ConditionMet")]
        public HintContainer ConditionMet = new HintContainer();

        /// <summary>
        /// HintContainer that should be added if Condition evaluates false
        /// </summary>
        [XmlElement("ConditionFailed")]
        public HintContainer ConditionFailed = new HintContainer();

        /// <summary>
        /// Evaluates enclosed Condition and returns the available hints of the
        /// appropriate associated HintContainer.
        /// </summary>
        /// <returns>Returns list of eligible hints</returns>
        public List<Hint> GetAvailableHints()
        {
            var availableHints = new List< Hint >();

            // Evaluated with empty interaction data, so conditions that depend on interaction
            // items cannot use them here.
            if ( Condition.Evaluate( new InteractionData() ) )
                availableHints.AddRange( ConditionMet.GetAvailableHints() );                
            else
              availableHints.AddRange( ConditionFailed.GetAvailableHints() ); 

            return availableHints;
        }
        
        /// <summary>
        /// Returns list of error strings encountered during contained condition sanity checks
        /// </summary>
        /// <returns>container for error strings</returns>
        public List<string> SanityCheck()
        {
            var returnStrings = new List<string>();

            // Problems from all three parts are collected so a single check reports everything.
            returnStrings.AddRange(Condition.SanityCheck());
            returnStrings.AddRange(ConditionMet.SanityCheck());
            returnStrings.AddRange(ConditionFailed.SanityCheck());

            return returnStrings;
        }
    }
}
