/*
 * Lets a game stat act as a condition. Evaluate looks the stat up by StatID through the stat
 * manager and hands its value to Compare from ActionConditionValue; when the lookup yields null,
 * it logs an error and gives false. SanityCheck reports the same missing stat as a warning.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Compares the value of a game stat; an unknown stat gives false.
    /// </summary>
    public class ActionConditionStat : ActionConditionValue
    {
        [XmlElement("Name")]
        public string StatID = "";

        public override bool Evaluate(InteractionData interactionData)
        {
            GameStat stat = StatManager.Instance.GetStat(StatID);
            if (stat == null)
                Debugger.LogFormat(Debugger.Severity.Error, "Invalid stat ID {0} requested in conditional", StatID);
            return stat != null && Compare(stat.Value);
        }

        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            if (StatManager.Instance.GetStat(StatID) == null)
                warnings.Add("ConditionStat - Stat " + StatID + " not found.");
            return warnings;
        }
    }
}
