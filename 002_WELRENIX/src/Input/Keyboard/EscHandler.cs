/*
 * Keeps a stack of Escape callbacks keyed by id. Each Escape press, unless Disabled, pops the top
 * entry and calls its callback with that id, so the most recently added entry answers first.
 * Entries can be popped only when on top (PopIfLastId) or removed wherever they stand (RemoveId).
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using WELRENIX;
using WELRENIX.Input;

namespace WELRENIX.Input.Keyboard
{
    public class EscHandler : BaseInputHandler
    {
        public bool Disabled = false;

        private Stack<CallbackData> m_escStack = new Stack<CallbackData>();

        private class CallbackData
        {
            public string id;
            public Action<string> callback;

            public CallbackData(string Id, Action<string> Callback)
            {
                id = Id;
                callback = Callback;
            }

            public void Call()
            {
                callback(id);
            }
        }

        protected override void DoStart()
        {
            base.DoStart();

            KeyboardInputHandler keyboard = InputManager.Instance.GetInputHandler<KeyboardInputHandler>();
            keyboard.RegisterKeyHandler(KeyCode.Escape, OnEscPressed, true);
        }

        public void AddEscHandler(string id, Action<string> callback)
        {
            m_escStack.Push(new CallbackData(id, callback));
        }

        public void PopIfLastId(string id)
        {
            // An empty stack returns early, since Peek throws on an empty stack.
            if (m_escStack.Count == 0) return;

            if (m_escStack.Peek().id == id)
                PopEscHandler();
        }

        /// <summary>
        /// Removes the entries of this id wherever they stand, so a dialog closed under another
        /// one leaves no callback behind.
        /// </summary>
        public void RemoveId(string id)
        {
            // A Stack enumerates top first and the constructor pushes in that order, so Reverse
            // keeps the order. For example, top C,B,A minus B enumerates C,A, is reversed to A,C,
            // and leaves C on top.
            m_escStack = new Stack<CallbackData>(m_escStack.Where(c => c.id != id).Reverse());
        }

        public void PopEscHandler()
        {
            // Throws on an empty stack, so callers check Count or use PopIfLastId.
            m_escStack.Pop();
        }

        private void OnEscPressed(KeyCode keyPressed)
        {
            if (Disabled) return;

            if (m_escStack.Count > 0)
            {
                // The entry is popped before its callback runs, so the callback already finds it
                // removed.
                m_escStack.Pop().Call();
            }
        }        
    }
}
