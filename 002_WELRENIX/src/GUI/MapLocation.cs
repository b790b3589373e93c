/*
 * Labelled map marker that highlights itself while it is the player's current location. Setting
 * CurrentLocation makes the marker visible and re-renders it, and UpdateRender shows or hides the
 * optional HighLite object to match.
 */
using UnityEngine;
using WELRENIX.Utility;
using WELRENIX.Main;
using WELRENIX.Assets;
using WELRENIX.GUI;
using WELRENIX.GUI.Serializer.Objects;
using WELRENIX.GUI.Objects;
using System.Xml.Serialization;

namespace WELRENIX.GUI 
{
  public class MapLocation: MapObject
  {
    public string LocationName = "";
    public GameObject HighLite = null;
    public WelrenixLabel LocationLabel = null;

    private bool m_CurrentLocation= false;

    public bool CurrentLocation
    {
      get { return m_CurrentLocation; }
      set
      {
        // Even assigning false forces Visible to true, so a location that was ever current stays
        // shown on the map.
        m_CurrentLocation = value;
        Visible = true;
        UpdateRender();
      }
    }

    protected override void AddMessageHandlers()
    {
      base.AddMessageHandlers();
    }

    /// <summary>
    /// Remove message handlers to the gui manager
    /// </summary>
    protected override void RemoveMessageHandlers()
    {
      base.RemoveMessageHandlers();
    }

    protected override void DoAwake()
    {
      base.DoAwake();

      LocationLabel.Text = LocationName;
    }

    protected override void UpdateRender()
    {
      base.UpdateRender();

      // HighLite is optional; when it is null only the base rendering happens.
      if (CurrentLocation == true && HighLite != null)
          HighLite.SetActive(true);
      else if (CurrentLocation != true && HighLite != null)
          HighLite.SetActive(false);
    }

    private void OnRoomChange(string newRoomID, string oldRoomID)
    {
      // The location matches on UniqueID; the else branch clears only a location that was current,
      // because assigning false would also make a never-visited marker visible.
      if (newRoomID == this.UniqueID)
          CurrentLocation = true;
      else if (CurrentLocation)
      {
        CurrentLocation = false;
      }
    }
    
  }
}
