/*
 * A singleton that maps keys to named actions and actions to handlers. Initialize reads the key
 * mappings from settings, rebuilds the key-to-action table and registers OnKeyPressed with the
 * keyboard handler for each bound key. A key press is turned into its action and passed to the
 * handler added for that action. Blocking is kept per requestor: each requestor names the actions
 * it still allows, and the block lifts when the last requestor clears.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WELRENIX.GUI;
using WELRENIX.GUI.Objects;
using WELRENIX.Settings;
using WELRENIX.Settings.Serializables;

namespace WELRENIX.Input
{

    public sealed class KeyConfig
    {
        public delegate void KeyPressedDelegate(string action, KeyCode key);

        private static readonly KeyConfig m_instance = new KeyConfig();

        private Dictionary<KeyCode, string> m_keyToActionMapping = new Dictionary<KeyCode, string>();
        private Dictionary<string, KeyPressedDelegate> m_handlers = new Dictionary<string, KeyPressedDelegate>();
        private bool m_blocked = false;
        private Dictionary<string, List<string>> m_blockExceptions = new Dictionary<string, List<string>>();

        public static KeyConfig Instance
        {
            get
            {
                return m_instance;
            }
        }

        private void OnKeyPressed(KeyCode keyPressed)
        {
            try
            {
                if (m_keyToActionMapping.ContainsKey(keyPressed))
                {
                    string action = m_keyToActionMapping[keyPressed];

                    if (m_blocked)
                    {
                        foreach(List<string> exceptions in m_blockExceptions.Values)
                        {
                            // While blocked, an action passes only if every requestor's list
                            // contains it. For example, if A allows "Map" and B allows nothing,
                            // "Map" is dropped because of B.
                            if(!exceptions.Contains(action)) return;
                        }
                    }



                    if (m_handlers.ContainsKey(action))
                    {
                        KeyPressedDelegate eventHandler = m_handlers[action];
                        eventHandler(action, keyPressed);
                    }
                }
            }
            catch (Exception e)
            {
                // A handler's exception is logged and swallowed here, so it does not reach the
                // keyboard handler.
                Debugger.LogException(e);
            }
        }

        public void BlockAllHotkeys(string requestorID)
        {
            BlockHotkeys(requestorID, new List<string>());
        }

        public void BlockHotkeys(string requestorID, string exception)
        {
            BlockHotkeys(requestorID, new string[] { exception });
        }

        public void BlockHotkeys(string requestorID, IEnumerable<string> exceptions)
        {
            m_blocked = true;
            // A repeat call by the same requestor replaces its exceptions rather than adding to
            // them.
            if (m_blockExceptions.ContainsKey(requestorID)) m_blockExceptions[requestorID].Clear();
            else m_blockExceptions.Add(requestorID, new List<string>());
            
            m_blockExceptions[requestorID].AddRange(exceptions);
        }

        public void ClearBlock(string requestorID)
        {
            if (m_blockExceptions.ContainsKey(requestorID)) m_blockExceptions.Remove(requestorID);
            // The block stays while any requestor remains. Clearing an unknown id still lifts the
            // block if none is left.
            if (m_blockExceptions.Count == 0) m_blocked = false;
        }
        
        public void Initialize()
        {
            KeyMappingSettings keySettings = SettingsManager.Instance.GetSetting<KeyMappingSettings>("Options.KeyMappings");
            KeyboardInputHandler keyboard = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();
            // Unregistering first and clearing the table lets Initialize be rerun after the
            // bindings change.
            keyboard.UnregisterKeyHandler(OnKeyPressed);
            m_keyToActionMapping.Clear();

            foreach(WELRENIX.Settings.Serializables.KeyMapping kb in keySettings.KeyMappings)
            {
                // KeyCode.None marks an unbound action and gets no entry.
                if(kb.Key == KeyCode.None) continue;
                // Dictionary.Add throws if two mappings use the same key, which stops Initialize
                // partway.
                m_keyToActionMapping.Add(kb.Key, kb.Action);
                keyboard.RegisterKeyHandler(kb.Key, OnKeyPressed, kb.BypassInputBlock);
            }
        }

        public void AddHandler(string action, KeyPressedDelegate handler)
        {
            // Only the first handler for an action is kept. Later adds are ignored until
            // RemoveHandler is called.
            if (!m_handlers.ContainsKey(action))
            {
                m_handlers.Add(action, handler);
            }
        }

        public void RemoveHandler(string action)
        {
            if (m_handlers.ContainsKey(action))
            {
                m_handlers.Remove(action);
            }
        }
    }
}
