using System.Xml.Serialization;
using WELRENIX.GUI;
using WELRENIX.Input;

namespace WELRENIX.GameData.Serializables
{
    /// <summary>
    /// Action which causes the display of a map note with a given ID.
    /// </summary>
    public class ShowMapNote : Action
    {
        [XmlElement("ID")]
        public string ID = string.Empty;
    
        public override void Execute( Input.InteractionData interactionData )
        {
            // Null is not the empty string, so a null ID is still posted.
            if ( ID != string.Empty )
                GuiManager.Instance.Post<string>(GuiMessages.ShowMapNote, ID);
        }
    }
}
