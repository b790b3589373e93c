/*
 * Runs the map overlay: it keeps one of several map panels active, keeps a drop-down panel
 * selector in step with it, and answers GUI messages for showing, hiding, zooming, homing and room
 * changes. The selector's change callback and programmatic selection share the m_ignoreChange
 * flag, which lets exactly one following OnChangePanel call pass without acting. Room changes mark
 * the new room on the first panel that contains it and make that panel current. Show and Hide pair
 * up: Show reserves the Esc key and blocks the "map" hotkey, and Hide releases both under the same
 * ids.
 */
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Events;
using WELRENIX.Input.Keyboard;
using System.Collections.Generic;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class MapControllerWindow : FadingWindow
	{
        /// <summary>
        /// Panels the controller can switch between; DoStart takes element 0 as the starting panel,
        /// so the list needs at least one entry.
        /// </summary>
        public List<MapWindow> MapPanels = new List<MapWindow>();
		public WelrenixPopList PanelSelector;
        public int ZoomRange = 3;
        public string PanelSelectionChangedSound = string.Empty;

		/// <summary>
		/// Panel that zoom, home, room-change and show/hide calls act on.
		/// </summary>
		protected MapWindow m_currentMapPanel { get; set; }
		protected int m_currentZoomLevel = 0;
		/// <summary>
		/// When set, the next OnChangePanel call only clears the flag; it is set just before code
		/// assigns PanelSelector.Selection itself.
		/// </summary>
		protected bool m_ignoreChange = false;

        protected override void DoStart()
        {
            base.DoStart();
            // The first panel is current until a room change or Show picks another.
            m_currentMapPanel = MapPanels[0];
            OnResetMapPanels();

            // The selector was filled with its callback detached, so no setup selection is left to
            // swallow and the player's first choice is acted on.
            m_ignoreChange = false;
            PanelSelector.OnSelectionChanged = this.OnChangePanel;
        }
        #region Message Handling
        protected override void AddMessageHandlers()
        {
            base.AddMessageHandlers();
            GuiManager.Instance.AddHandler<string, string>(GuiMessages.RoomChange, OnRoomChanged);
            GuiManager.Instance.AddHandler(GuiMessages.ShowMap, OnShowMap);
            GuiManager.Instance.AddHandler(GuiMessages.HideMap, OnHideMap);
            GuiManager.Instance.AddHandler(GuiMessages.ToggleMap, OnToggleMap);
            GuiManager.Instance.AddHandler(GuiMessages.MapZoomIn, OnZoomIn);
            GuiManager.Instance.AddHandler(GuiMessages.MapZoomOut, OnZoomOut);
            GuiManager.Instance.AddHandler(GuiMessages.MapHome, OnHome);
            // The selector callback and the MapChangePanel message both reach OnChangePanel, so a
            // panel can also be chosen by posting that message with a panel id.
            GuiManager.Instance.AddHandler<string>(GuiMessages.MapChangePanel, OnChangePanel);
            GuiManager.Instance.AddHandler(GuiMessages.ResetMapPanels, OnResetMapPanels);
        }

        protected override void RemoveMessageHandlers()
        {
            base.RemoveMessageHandlers();
            GuiManager.Instance.RemoveHandler<string, string>(GuiMessages.RoomChange, OnRoomChanged);
            GuiManager.Instance.RemoveHandler(GuiMessages.ShowMap, OnShowMap);
            GuiManager.Instance.RemoveHandler(GuiMessages.HideMap, OnHideMap);
            GuiManager.Instance.RemoveHandler(GuiMessages.ToggleMap, OnToggleMap);
            GuiManager.Instance.RemoveHandler(GuiMessages.MapZoomIn, OnZoomIn);
            GuiManager.Instance.RemoveHandler(GuiMessages.MapZoomOut, OnZoomOut);
            GuiManager.Instance.RemoveHandler(GuiMessages.MapHome, OnHome);
            GuiManager.Instance.RemoveHandler<string>(GuiMessages.MapChangePanel, OnChangePanel);
            GuiManager.Instance.RemoveHandler(GuiMessages.ResetMapPanels, OnResetMapPanels);
        }
        #endregion

        private void OnResetMapPanels()
        {
            // The callback is detached while the selector is refilled, so Reset and AddItem do not
            // count as player choices; it is attached again at the end.
            PanelSelector.OnSelectionChanged = null;
            PanelSelector.Reset();
            foreach(MapWindow map in MapPanels)
            {
                // Only panels that the map manager reports as visible are offered in the selector.
                if(Main.MapManager.Instance.MapPanelVisible(map.PanelID))
                PanelSelector.AddItem(map.PanelID);
            }
            PanelSelector.OnSelectionChanged = this.OnChangePanel;
            
        }

		protected void OnZoomOut()
		{
            // The current panel receives a step of -1 or +1; MapWindow's own SetZoomLevel does
            // nothing, so any zoom effect comes from a subclass.
            m_currentMapPanel.SetZoomLevel(-1);
		}

		protected void OnZoomIn()
		{
            m_currentMapPanel.SetZoomLevel(1);
		}

		protected void OnToggleMap()
		{
			// Only a fully shown or fully hidden window toggles; in any other state the message is
			// dropped.
			if(m_state == GuiWindow.WindowState.Showing)
				Hide();
            else if (m_state == GuiWindow.WindowState.Hidden)
				Show();
		}

		protected void OnHideMap()
		{
            Hide();
		}

		protected void OnShowMap()
		{
            Show();
		}

		public override void Hide()
		{
            base.Hide();
            m_currentMapPanel.Hide();
            // Release reservations on input and win GUI.
            Input.InputManager.Instance.GetInputHandler<EscHandler>().PopIfLastId( "map" );
            Input.KeyConfig.Instance.ClearBlock("MapControllerWindow");
            
        }

        public override void Show()
        {
            base.Show();

            // With no marked room on the current panel, the panels are searched in list order for
            // one holding the current scene; the first match becomes current. If none matches, the
            // old panel stays current.
            if (m_currentMapPanel.IsCurrentLocation())
            {
                m_currentMapPanel.FocusOnCurrentLocation();
            }
            else
            {
                foreach(MapWindow map in MapPanels)
                {
                    if(map.IsLocationInThisWindow(WELRENIX.Main.SceneManager.Instance.CurrentScene.ID))
                    {
                        // Setting Selection fires OnChangePanel, and the flag stops it from hiding
                        // and showing panels a second time.
                        m_ignoreChange = true;
                        PanelSelector.Selection = map.PanelID;
                        // The old panel is hidden at once instead of fading, because the new one
                        // is shown straight after.
                        m_currentMapPanel.HideImmediate();
                        m_currentMapPanel = map;
                        map.FocusOnCurrentLocation();
                        break;

                    }
                }
            }
            m_currentMapPanel.Show();
            // Reserve the ESC key
            Input.InputManager.Instance.GetInputHandler<EscHandler>().AddEscHandler("map", OnEscPressed);
            Input.KeyConfig.Instance.BlockHotkeys("MapControllerWindow", new string[] { "map" });
        }

        protected void OnRoomChanged(string NewLocationName, string OldLocationName)
        {
            // The old room's marker on the current panel is cleared first. Panels are then tried
            // in list order; each MakeLocationCurrent call that misses also clears that panel's
            // marker, and the loop stops at the first panel holding the room.
            ResetCurrentRoom();
            foreach (MapWindow m in MapPanels)
            {
                if (m.MakeLocationCurrent(NewLocationName))
                {
                    if (PanelSelector.Selection != m.PanelID)
                    {
                        // A panel not yet in the selector is added and registered with the map
                        // manager but not selected; it still becomes the current panel below.
                        if(!PanelSelector.DoesItemExist(m.PanelID))
                        {
                            PanelSelector.AddItem(m.PanelID);
                            Main.MapManager.Instance.AddMapPanel(m.PanelID);
                        }
                        else
                        {
                            // The Selection change fires OnChangePanel; the flag keeps that from
                            // acting as a user choice.
                            m_ignoreChange = true;
                            PanelSelector.Selection = m.PanelID;
                        }
                    }
                    m_currentMapPanel = m;
                    break;
                }
            }
        }

        public void ResetCurrentRoom()
        {
            m_currentMapPanel.Reset();
        }

        protected void OnChangePanel(string PanelID)
        {
            // One call is swallowed per set flag. For example, Show sets the flag and assigns
            // Selection, the callback arrives here, and the flag is cleared with no sound and no
            // panel switch.
            if(m_ignoreChange)
            {
                m_ignoreChange = false;
            }
            else
            {
                if (!string.IsNullOrEmpty(PanelSelectionChangedSound))
                    WELRENIX.Sound.SoundManager.Instance.Play(PanelSelectionChangedSound);

                MapWindow current = m_currentMapPanel;
                // A panel id that matches no panel leaves the current panel in place.
                MapWindow next = MapPanels.Find( panel => panel.PanelID == PanelID);
                if (next != null)
                {
                    current.Hide();
                    next.Show();
                    m_currentMapPanel = next;
                }
            }   
        }

        protected void OnHome()
        {
            // Same search as in Show, but the old panel is not hidden and the selector's callback
            // is not suppressed.
            if (m_currentMapPanel.IsCurrentLocation())
            {
                m_currentMapPanel.FocusOnCurrentLocation();
            }
            else
            {
                foreach (MapWindow map in MapPanels)
                {
                    if (map.IsLocationInThisWindow(WELRENIX.Main.SceneManager.Instance.CurrentScene.ID))
                    {
                        PanelSelector.Selection = map.PanelID;
                        m_currentMapPanel = map;
                        map.FocusOnCurrentLocation();
                        break;

                    }
                }
            }
        }

        private void OnEscPressed(string id)
        {
            if (id == "map")
            {
                // Hiding goes through the HideMap message, so it reaches OnHideMap like any other
                // hide request.
                GuiManager.Instance.Post(GuiMessages.HideMap);
            }
        }
    }
}
