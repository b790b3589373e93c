//  //////////////////////////////////////////////
//  KeyboardInputHandler.cs    
//  Created: 7/1/2013
//  Description: Processes key press input.
//  //////////////////////////////////////////////

using System.Collections.Generic;
using System.Linq;

using UnityEngine;

namespace WELRENIX.Input
{
    /// <summary>
    /// Routes key-down events to one handler per key, skipping handlers while input is blocked
    /// unless they were registered to bypass the block.
    /// </summary>
    public class KeyboardInputHandler : BaseInputHandler
    {
        public delegate void KeyHandler(KeyCode keyPressed);

        /// <summary>
        /// Pairs a handler with whether it still fires while input is blocked.
        /// </summary>
        private class KeyHandlerData
        {
            public KeyHandler Handler { get; set; }
            public bool BypassBlock { get; set; }

            public KeyHandlerData(KeyHandler handler, bool bypass)
            {
                Handler = handler;
                BypassBlock = bypass;
            }
        }
        private Dictionary<KeyCode, KeyHandlerData> m_handlers = new Dictionary<KeyCode, KeyHandlerData>();

        /// <summary>
        /// Handles the key press logic, checking to see if any key handler should be notified of the pressed key.
        /// </summary>
        /// <param name="inputBlocked">A value indicating whether to respect the block.</param>
        private void HandleKeyPress(bool inputBlocked)
        {
            //Attempts to get the first key that was pressed.
            KeyCode key = 
                m_handlers.Keys.ToList().Find(k => 
                    UnityEngine.Input.GetKeyDown(k));

            // Find returns default(KeyCode), which is KeyCode.None, when no registered key went
            // down this frame, so None means nothing to dispatch.
            if (key == KeyCode.None)
            {
                return;
            }

            // Only the first registered key found down this frame is handled; other keys pressed
            // in the same frame are ignored.
            if (!inputBlocked || m_handlers[key].BypassBlock)
            {
                NotifyHandler(key);
            }
        }

        /// <summary>
        /// Notifies the handler for the specified key if it exists.
        /// </summary>
        /// <param name="key">The key.</param>
        private void NotifyHandler(KeyCode key)
        {
            // Simulated presses can name unregistered keys, so the lookup is checked here.
            if (m_handlers.ContainsKey(key))
            {
                Debugger.Log(key);
                m_handlers[key].Handler(key);
            }
        }

        protected override void DoUpdate()
        {
            // anyKeyDown is checked first so the registered keys are only scanned on frames where
            // some key went down.
            if (UnityEngine.Input.anyKeyDown)
            {
                HandleKeyPress(InputBlocked);
            }
        }

        #region Simulation Inputs
        /// <summary>
        /// Simulates a key press event on the provided key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void SimulateKeyPress(KeyCode key)
        {
            // Simulated presses go straight to the handler and are not stopped by the input block.
            NotifyHandler(key);
        }
        #endregion

        #region Key Registration
        /// <summary>
        /// Registers a specific key handler to listen for a specific key.
        /// Note that only one key handler can be registered for one key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="handler">The handler.</param>
        public void RegisterKeyHandler(KeyCode key, KeyHandler handler, bool bypassInputBlock = false)
        {
            //Avoid crazy keys.
            if (key == KeyCode.None)
            {
                // KeyCode.None can never be dispatched, because HandleKeyPress treats it as no key
                // pressed.
                Debugger.LogFormat(Debugger.Severity.Warning, "KeyHandler {0}::{1} attempted to register with KeyCode.None, ignoring request to register", handler.Target, handler.Method);
                return;
            }

            //Only add the handler if a handler for a specific key doesn't already exist.
            if (!m_handlers.ContainsKey(key))
            {
                // The first registration for a key wins; later ones are rejected with a warning
                // rather than replacing it.
                m_handlers.Add(key, new KeyHandlerData(handler, bypassInputBlock));
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Unable to add {0} as a KeyHandler for key {1}. A KeyHandler for that key already exists.", handler, key);
            }
        }

        /// <summary>
        /// Removes the handler registered for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void UnregisterKey(KeyCode key)
        {
            if(m_handlers.ContainsKey(key))
            {
                m_handlers.Remove(key);
            }
        }

        /// <summary>
        /// Removes a specific KeyHandler from any key it may be registered to.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void UnregisterKeyHandler(KeyHandler handler)
        {
            //Get a list of keys that the key handler is registerd to.
            var keys = m_handlers.Where(kvp => kvp.Value.Handler == handler).Select(kvp => kvp.Key).ToList();

            //Unregister from each key.
            foreach(var key in keys)
            {
                // Keys are collected into a list first because removing from the dictionary while
                // enumerating it would throw.
                UnregisterKey(key);
            }
        }
        #endregion
    }
}
