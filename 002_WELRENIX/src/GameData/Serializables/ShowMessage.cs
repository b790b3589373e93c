/*
 * Shows a text message through GuiManager, either a generated default message or one picked at
 * random from a list, after putting the interaction's primary and secondary state names in place
 * of the tokens "#1" and "#2".
 */
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Utility;
using WELRENIX.Main;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which causes the display of an item's message.
    /// </summary>
    public class ShowMessage : Action
    {
        [XmlElement("Message")]    
        public List< string > Messages = new List< string >();

        [XmlElement("DefaultMessage")]
        public String DefaultCase = String.Empty;

        public bool ShowInRecord = true;

        public ShowMessage() { }
        public ShowMessage( string message )
        {
            Messages.Add( message );
        }
        public ShowMessage( List< string > messages )
        {
            Messages.AddRange( messages );
        }

        /// <summary>
        /// A set DefaultCase always wins over Messages. Integer UnityEngine.Random.Range excludes
        /// its upper bound, so with 3 messages the index is 0, 1 or 2. interactionData must not be
        /// null, since its states are read first.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            string primaryStateName = String.Empty;
            if ( interactionData.PrimaryCurrentState != null )
                primaryStateName = interactionData.PrimaryCurrentState.Name;

            string secondaryStateName = String.Empty;
            if ( interactionData.SecondaryCurrentState != null )
                secondaryStateName = interactionData.SecondaryCurrentState.Name;

            string messageToShow = "";
            if ( DefaultCase != String.Empty )
                messageToShow = DefaultStringGenerator.Instance.GetMessage(DefaultCase, primaryStateName, secondaryStateName);
            else if (Messages.Count > 0)
                messageToShow = Messages[ UnityEngine.Random.Range( 0, Messages.Count ) ];

            if (String.IsNullOrEmpty(messageToShow))
            {
                Debugger.Log("No messages to display");
                return;
            }

            // Each token is replaced only when the matching state has a name; otherwise the
            // literal "#1" or "#2" stays in the shown text.
            if (messageToShow.Contains("#1") && !String.IsNullOrEmpty(primaryStateName))
                messageToShow = DefaultStringGenerator.ReplaceNouns(messageToShow, "#1", primaryStateName, interactionData.PrimaryCurrentState.Proper);
            if (messageToShow.Contains("#2") && !String.IsNullOrEmpty(secondaryStateName))
                messageToShow = DefaultStringGenerator.ReplaceNouns(messageToShow, "#2", secondaryStateName, interactionData.SecondaryCurrentState.Proper);

            GuiManager.Instance.Post<string, bool>( GuiMessages.ShowItemText, messageToShow, ShowInRecord );
        }
    }
}
