/*
 * Map piece linking two rooms that stays hidden until the player moves directly between them, in
 * either direction. On the first matching GuiMessages.RoomChange it turns visible and registers
 * with MapManager; after rendering it drops the room-change listener a second later if visible,
 * and ResetMapObject registers the listener again.
 */
using WELRENIX.Main;
using WELRENIX.GUI.Serializer.Objects;
using System.Xml.Serialization;

namespace WELRENIX.GUI 
{
  public class MapConnector : MapObject
  {
    public string Room1Id = "";
    public string Room2Id = "";

    protected override void DoAwake()
    {
      base.DoAwake();
      // The error is only logged; with one ID empty the connector can still exist but no ordinary
      // move will match it.
      if (Room1Id == "" || Room2Id == "")
        Debugger.Log(Debugger.Severity.Error, "MapConnector missing Room1Id or Room2Id, without both being set it cannot work");

    }

    protected override void DoDestroy()
    {
      base.DoDestroy();

      GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
    }

    protected override void AddMessageHandlers()
    {
      base.AddMessageHandlers();
      GuiManager.Instance.AddHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
    }

    protected override void RemoveMessageHandlers()
    {
      base.RemoveMessageHandlers();
      GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
    }

    private void OnRoomChange(string NewRoomID, string OldRoomID)
    {
      if (this.Visible == true)
      {
        return;
      }

      // Direction does not matter: with Room1Id "A" and Room2Id "B", a move from A to B or from B
      // to A reveals the connector.
      if ((Room1Id == NewRoomID && Room2Id == OldRoomID) || (Room1Id == OldRoomID && Room2Id == NewRoomID))
      {
        this.Visible = true;
        MapManager.Instance.AddMapObject(this.UniqueID);
      }
    }

    protected override void UpdateRender()
    {
      base.UpdateRender();
      //No longer need to keep an eye out for RoomChanges so we can unHook it here.
      Invoke("RemoveRoomChangeHandler", 1.0f);
    }

    private void RemoveRoomChangeHandler()
    {
      if (this.Visible == true)
      {
        GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
      }
    }

    
    protected override void ResetMapObject()
    {
      base.ResetMapObject();
      
      //Renew our lease on RoomChange events
      GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
      GuiManager.Instance.AddHandler<string, string>(GuiMessages.RoomChange, OnRoomChange);
    }
  }
}
