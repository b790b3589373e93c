/*
 * Opens a message dialog through DialogController, choosing the small, tiny or standard variant
 * from Size and filling "#1" and "#2" in title and message with the current state names of the
 * interaction's primary and secondary targets. Fields keep the XML text as read, and the two show
 * flags are parsed from it at run time.
 */
using System.Xml.Serialization;
using WELRENIX.GameData;
using WELRENIX.GUI;
using WELRENIX.Input;
using WELRENIX.Main;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which shows a message dialog.
    /// </summary>
    public class ShowMessageDialog : Action
    {
        [XmlElement("Title")]
        public string Title = string.Empty;

        [XmlElement("Message")]
        public string Message = string.Empty;

        [XmlElement("Type")]
        public string Type = string.Empty;

        [XmlElement("Size")]
        public string Size = string.Empty;

        [XmlElement("Button1Text")]
        public string Button1Text = string.Empty;

        [XmlElement("Button2Text")]
        public string Button2Text = string.Empty;

        /// <summary>
        /// Parsed case-insensitively in Execute; only "true" turns the close button on, and any
        /// other text turns it off.
        /// </summary>
        [XmlElement("ShowCloseButton")]
        public string ShowClose = "true";

        [XmlElement("ShowBg")]
        public string ShowBG = "true";

        /// <summary>
        /// Passed as the last argument of whichever DialogController call runs.
        /// </summary>
        public bool PauseActions = false;

        /// <summary>
        /// Returns early only when both Message and Title are empty; a dialog with just one of them
        /// still opens.
        /// </summary>
        public override void Execute( InteractionData interactionData )
        {
            if (Message == string.Empty && Title == string.Empty )
            {
                Debugger.Log("No messages to display");
                return;
            }

            // Replacing into copies leaves this action's fields as written, so later runs show the
            // state names of their own run.
            string title = Title;
            string message = Message;

            // Each target is looked up first as a WelrenixItem and then as a scene, and its
            // current state name fills the token. Example: title "Use #1" with primary state "Key"
            // becomes "Use Key".
            if (!string.IsNullOrEmpty(interactionData.PrimaryItem))
            {
                ICanHasState primary = GetTargetWelrenixItem<WelrenixItem>(interactionData.PrimaryItem);
                if (primary == null)
                    primary = GetTargetWelrenixScene(interactionData.PrimaryItem);
                string primaryStateName = primary.GetCurrentState().Name;
                if(title.Contains("#1"))
                    title = title.Replace("#1", primaryStateName);
                if (message.Contains("#1"))
                    message = message.Replace("#1", primaryStateName);
            }

            if (!string.IsNullOrEmpty(interactionData.SecondaryItem))
            {
                ICanHasState secondary = GetTargetWelrenixItem<WelrenixItem>(interactionData.SecondaryItem);
                if (secondary == null)
                    secondary = GetTargetWelrenixScene(interactionData.SecondaryItem);
                string secondaryStateName = secondary.GetCurrentState().Name;
                if (title.Contains("#2"))
                    title = title.Replace("#2", secondaryStateName);
                if (message.Contains("#2"))
                    message = message.Replace("#2", secondaryStateName);
            }

            bool showClose = false;
            if (ShowClose.ToLower() == "true")
                showClose = true;

            bool showBG = false;
            if (ShowBG.ToLower() == "true")
                showBG = true;
            
            // Size matching ignores case; any value other than "small" or "tiny" opens the
            // standard dialog.
            if (Size.ToLower() == "small")
            {
                DialogController.Instance.ShowSmallMessageDialog(title, message, Type, null, null, Button1Text, Button2Text, showBG, showClose, PauseActions);
            }
            else if (Size.ToLower() == "tiny")
            {
                DialogController.Instance.ShowMicroMessageDialog(title, message, Type, null, null, Button1Text, Button2Text, showBG, showClose, PauseActions);
            }
            else
            {
                DialogController.Instance.ShowMessageDialog( title, message, Type, null, null, Button1Text, Button2Text, showBG, showClose, PauseActions);
            }
        }
    }
}
