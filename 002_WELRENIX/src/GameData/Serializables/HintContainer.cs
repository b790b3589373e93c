using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Hints that are always available plus hints that depend on a condition. Also used nested, as
    /// the ConditionMet and ConditionFailed parts of a ConditionalHint.
    /// </summary>
    [XmlRoot]
    public class HintContainer : IContainer
    {
        [XmlElement("Hint")]
        public List<Hint> Hints = new List<Hint>();

        [XmlElement("ConditionalHint")]
        public List<ConditionalHint> ConditionalHints = new List<ConditionalHint>();

        /// <summary>
        /// The plain hints followed by the hints of each conditional hint, evaluated now.
        /// </summary>
        public List<Hint> GetAvailableHints()
        {
            List<Hint> hints = new List<Hint>(Hints);
            foreach (ConditionalHint conditionalHint in ConditionalHints)
                hints.AddRange(conditionalHint.GetAvailableHints());
            return hints;
        }

        public List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            foreach (ConditionalHint conditionalHint in ConditionalHints)
                warnings.AddRange(conditionalHint.SanityCheck());
            return warnings;
        }
    }
}
