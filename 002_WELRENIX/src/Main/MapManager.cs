/*
 * Tracks which map objects and map panels the player has revealed, along with the current and
 * previous scene. Both lists are the SaveSystem data lists themselves, so revealing something
 * writes straight into the save. They are rebound on new game and game load, and the GUI is told
 * to reset. Each completed scene change marks the new scene as visited and posts a RoomChange
 * message.
 */
using System.Collections.Generic;
using WELRENIX.EventSystem;
using WELRENIX.GUI;
using WELRENIX.Save;

namespace WELRENIX.Main
{
    public class MapManager
    {
        private static MapManager m_instance;
        public static MapManager Instance
        {
            get
            {
                if (m_instance == null) { m_instance = new MapManager(); }
                return m_instance;
            }
        }

        /// <summary>
        /// Both scene names start empty, so the first RoomChange reports an empty previous scene.
        /// </summary>
        string m_currentScene = string.Empty;
        string m_previousScene = string.Empty;
        List<string> m_mapObjects;
        List<string> m_mapPanels;

        private MapManager()
        {
            m_mapObjects = SaveSystem.Instance.Data.MapObjects;
            m_mapPanels = SaveSystem.Instance.Data.MapPanels; 
            EventManager.Instance.Subscribe<GameLoaded>(OnGameLoaded);
            EventManager.Instance.Subscribe<EventNewGameStarted>(OnNewGameStarted);
            EventManager.Instance.Subscribe<SceneChangeCompleteEvent>(OnSceneChangeComplete);
        }

        void OnNewGameStarted(EventNewGameStarted theEvent)
        {
            ResetMaps();
        }

        void OnGameLoaded( GameLoaded theEvent )
        {
            ResetMaps();
        }

        /// <summary>
        /// Rebinds to whatever lists the save data holds at that moment, so the map follows the
        /// newly started or loaded game.
        /// </summary>
        void ResetMaps()
        {
            m_mapObjects = SaveSystem.Instance.Data.MapObjects;
            m_mapPanels = SaveSystem.Instance.Data.MapPanels; 
            GuiManager.Instance.Post(GuiMessages.ResetMapObjects);
            GuiManager.Instance.Post(GuiMessages.ResetMapPanels);
        }

        private void OnSceneChangeComplete(SceneChangeCompleteEvent e)
        {
            // Changes with no scene name are ignored and leave the current and previous scene
            // untouched.
            if (!string.IsNullOrEmpty(e.LoadedSceneName))
            {
                // Going from scene A to scene B leaves previous as A and current as B, and the
                // message is posted as (B, A).
                m_previousScene = m_currentScene;
                m_currentScene = e.LoadedSceneName;
                AddMapObject(e.LoadedSceneName);
                GuiManager.Instance.Post(GuiMessages.RoomChange, m_currentScene, m_previousScene);
            }
        }

        public bool MapObjectVisible(string ID)
        {
            return m_mapObjects.Contains(ID);
        }

        public bool MapPanelVisible(string ID)
        {
            return m_mapPanels.Contains(ID);
        }

        public void AddMapObject(string ID)
        {
            if (!MapObjectVisible(ID)) 
                m_mapObjects.Add(ID);
        }

        /// <summary>
        /// Unlike AddMapObject, this appends without a presence check, so an ID can appear more
        /// than once.
        /// </summary>
        public void AddMapPanel(string ID)
        {
            m_mapPanels.Add(ID);
        }
    }
}
