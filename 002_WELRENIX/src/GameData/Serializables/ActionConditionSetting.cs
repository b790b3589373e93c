/*
 * Lets a setting's current value act as a condition on actions. Evaluate reads the setting through
 * the settings manager and turns its value into invariant-culture text when it is one of the four
 * listed kinds. It then compares that text with Value, ignoring case. SanityCheck reports a
 * SettingID that does not resolve.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using WELRENIX.Input;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// True when a boolean, integer, float or string setting has the given value (compared as
    /// text, ignoring case, e.g. "true" for a BooleanSetting).
    /// </summary>
    public class ActionConditionSetting : ActionCondition
    {
        [XmlElement("ID")]
        public string SettingID = "";
        public string Value = "";

        public override bool Evaluate(InteractionData interactionData)
        {
            Setting setting = SettingsManager.Instance.GetSetting<Setting>(SettingID);
            object value = null;
            if (setting is BooleanSetting)
                value = ((BooleanSetting)setting).Value;
            else if (setting is IntegerSetting)
                value = ((IntegerSetting)setting).Value;
            else if (setting is FloatSetting)
                value = ((FloatSetting)setting).Value;
            else if (setting is StringSetting)
                value = ((StringSetting)setting).Value;
            // Invariant culture makes a float such as 0.5 read "0.5" on every locale, and a bool
            // reads "True", which the case-insensitive compare matches to "true". A setting of no
            // listed kind, or no setting at all, leaves value null and gives false.
            return value != null && string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), Value, StringComparison.OrdinalIgnoreCase);
        }

        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
            if (SettingsManager.Instance.GetSetting<Setting>(SettingID) == null)
                warnings.Add("ConditionSetting - Setting " + SettingID + " not found.");
            return warnings;
        }
    }
}
