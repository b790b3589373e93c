/*
 * Holds one map panel: at wake-up it collects the MapLocation components under its first child,
 * and then answers lookups by location id and tracks at most one location as the marked current
 * room. The zoom, focus and immediate show/hide methods do nothing here and exist for subclasses
 * to override.
 */
using WELRENIX.EventSystem;
using WELRENIX.GUI.Objects;
using WELRENIX.GUI.Windows.Events;
using UnityEngine;

namespace WELRENIX.GUI
{
	public class MapWindow : GuiWindow
	{
		public string PanelID;
        public MapLocation StartingLocation;

		/// <summary>
		/// Filled once in DoAwake; the lookups below search it linearly and stop at the first
		/// UniqueID match.
		/// </summary>
		protected MapLocation[] m_objects;
		protected MapLocation m_CurrentLocation = null;

        protected override void DoAwake()
        {
            base.DoAwake();
            // The panel needs at least one child; locations outside the first child are not
            // collected, and Unity's GetComponentsInChildren without arguments skips inactive
            // ones.
            var child = transform.GetChild(0);
            m_objects = child.GetComponentsInChildren<MapLocation>();
        }

        protected override void DoStart()
        {
            base.DoStart();
        }

		public bool IsCurrentLocation()
		{
			// True while a location is held; Reset clears the flag on the location but keeps the
			// reference, so this stays true after Reset.
			return m_CurrentLocation != null;
		}

		public bool IsLocationInThisWindow(string LocationID)
		{
			foreach (MapLocation location in m_objects)
			{
				if (location.UniqueID == LocationID)
				{
					return true;
				}
			}
			return false;
		}

		public bool MakeLocationCurrent(string LocationID)
		{
			MapLocation location = null;
			foreach (MapLocation l in m_objects)
			{
				if (l.UniqueID == LocationID)
				{
					location = l;
					break;
				}
			}
			if(location != null)
			{
				// The old room is cleared before the new one is marked, so entering the same room
				// again leaves it marked.
				if (m_CurrentLocation != null)
					m_CurrentLocation.CurrentLocation = false;
				location.CurrentLocation = true;
				m_CurrentLocation = location;
				return true;
			}
			else
			{
				// A miss clears this panel's marker and reference and returns false, so a panel
				// loses its marked room when the player is in a room it doesn't contain.
				if (m_CurrentLocation != null)
				{
					m_CurrentLocation.CurrentLocation = false;
					m_CurrentLocation = null;
				}
			}
			return false;
		}

		public virtual void Reset()
		{
			if (m_CurrentLocation != null)
			{
				m_CurrentLocation.CurrentLocation = false;
			}
		}

        public virtual void SetZoomLevel(int zoomValue)
        { }

        public virtual void FocusOnLocation(string ID)
        { }

        public virtual void FocusOnLocation(MapLocation loc)
        { }

        public virtual void FocusOnCurrentLocation()
        { }

        public virtual void ShowImmediate()
        { }

        public virtual void HideImmediate()
        { }
	}
}
