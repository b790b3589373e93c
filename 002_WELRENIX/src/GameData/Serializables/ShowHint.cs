using System;
using WELRENIX.EventSystem;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;
using WELRENIX.Utility;

namespace WELRENIX.GameData.Serializables
{    
    /// <summary>
    /// requests a random hint from the HintManager then displays existing hint, else logs warning
    /// if not found
    /// </summary>
    public class ShowHint : Action
    {
        public override void Execute( InteractionData interactionData )
        {
            // The hint comes from HintManager. A null or empty result is only logged as a warning.
            string hintToDisplay = HintManager.Instance.GetHint();
            if ( !String.IsNullOrEmpty( hintToDisplay ) )
                GuiManager.Instance.Post<string, bool>(GuiMessages.ShowItemText,hintToDisplay,true   );
            else
                Debugger.LogFormat(Debugger.Severity.Warning,"Hint requested, but no valid hint found.");
        }
    }
}
