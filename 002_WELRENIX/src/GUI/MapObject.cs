/*
 * A map element whose shown state comes from MapManager. On start, and on each ResetMapObjects
 * message, it asks MapManager whether its UniqueID is visible and sets Visible. Every assignment
 * to Visible calls UpdateRender, which here activates or deactivates the GameObject.
 */
using UnityEngine;

namespace WELRENIX.GUI
{
    public class MapObject : GuiWindow 
    {
        public string UniqueID = "";

        protected bool m_visible = false;

        public bool Visible
        {
            get { return m_visible; }
            // Every assignment re-renders, even when the value is unchanged, so subclasses that
            // extend UpdateRender run on each reset.
            set
            {
                m_visible = value;
                UpdateRender();
            }
        }

        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            GuiManager.Instance.AddHandler(GuiMessages.ResetMapObjects, new Callback(ResetMapObject));
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler(GuiMessages.ResetMapObjects, new Callback(ResetMapObject));
        }

        protected override void DoStart()
        {
            base.DoStart();
            ResetMapObject();
        }

        protected virtual void ResetMapObject()
        {
            // Visibility is read fresh from MapManager each time, so local changes that were not
            // recorded there are undone on reset.
            if(Main.MapManager.Instance.MapObjectVisible(UniqueID))
            {
                Visible = true;
            }
            else
            {
                Visible = false;
            }
        }

        // We can't use the OnShow and OnHide methods since map notes aren't connected to a button
        protected virtual void UpdateRender()
        {
            gameObject.SetActive(Visible);
        }
    }
}
