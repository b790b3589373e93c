/*
 * A map object that becomes visible when a ShowMapNote message carries its UniqueID, and records
 * itself with MapManager so that later resets keep it shown.
 */
using UnityEngine;

namespace WELRENIX.GUI
{
    public class MapNote : MapObject
    {
        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            GuiManager.Instance.AddHandler<string>(GuiMessages.ShowMapNote, new Callback<string>(OnShowMapNote));
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler<string>(GuiMessages.ShowMapNote, new Callback<string>(OnShowMapNote));
        }

        private void OnShowMapNote(string UID)
        {
            if(UID == UniqueID)
            {
                Visible = true;

                // Once the note is registered, MapObject's reset check reports it visible on later
                // ResetMapObjects messages.
                Main.MapManager.Instance.AddMapObject(UniqueID);
            }
        }

        protected override void UpdateRender()
        {
            base.UpdateRender();

            // Every render update schedules RemoveShowHandler half a second later. Once the note
            // is visible, it stops listening for ShowMapNote.
            Invoke("RemoveShowHandler", 0.5f);
        }

        private void RemoveShowHandler()
        {
            if(Visible)
                GuiManager.Instance.RemoveHandler<string>(GuiMessages.ShowMapNote, new Callback<string>(OnShowMapNote));
        }
    }
}
