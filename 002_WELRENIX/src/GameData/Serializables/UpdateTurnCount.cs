/*
 * UpdateTurnCount.cs
 * Data for modifying a turn counter (UpdateTurnCount Action).
 */

using WELRENIX.Save;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WELRENIX.GameData.Serializables
{
    public class UpdateTurnCount : Action
    {
		//<Action xsi:type="UpdateTurnCount" Amount="-3" sequence="First"/>
        public int Amount = 0;

        public override void Execute(Input.InteractionData interactionData)
        {
            // Zero skips the call, and negative amounts such as the -3 above are passed through.
            if (Amount != 0)
                SaveSystem.Instance.UpdateTurnCount(Amount);
        }
        public override List<string> SanityCheck()
        {
            List<string> warnings = new List<string>();
			// Always returns this one warning, whatever the value of Amount.
			warnings.Add("UpdateTurnCount - This Action is deprecated or undefined");
            return warnings;
        }
    }
}
