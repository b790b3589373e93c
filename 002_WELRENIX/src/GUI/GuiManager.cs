/*
 * Keeps one shared message hub for GUI code. Handlers are stored as plain Delegate lists under a
 * string event name. Each Post overload looks up the list for a name and invokes every handler
 * whose delegate type matches that overload's argument count and types. The same instance also
 * holds the switchable gui interface set through Initialize. Handlers run in the order they were
 * added, and adding the same handler twice makes it run twice per post.
 */
using System;
using System.Collections.Generic;



namespace WELRENIX.GUI
{
    /// <summary>
    /// Singleton that allows different guis to be swapped in and out.
    /// 
    /// ---> WHY? -> This makes the gui code much easier to hadle as each
    /// gui interface is simply a class that handles presentation.
    /// No more 200 line functions to comprehend.
    /// </summary>
    public class GuiManager
    {
        /// <summary>
        /// Created by the static initializer, so Instance is usable before Initialize is called;
        /// only GuiInterface depends on Initialize having run.
        /// </summary>
        private static GuiManager m_instance = new GuiManager();
        public static GuiManager Instance { get { return m_instance; } }

        //external gui - this is the gui that is switchable on start.
        public IGuiInterface GuiInterface
        {
            get
            {
                // A missing interface is logged, not thrown, and callers still receive null.
                if (m_guiInterface == null)
                {
                    Debugger.Log(Debugger.Severity.Error, "GuiManager.GuiInterface is being accessed without being Initialized");
                }
                return m_guiInterface;
            }
            private set { m_guiInterface = value; }
        }

        public static void Initialize(IGuiInterface externalGui)
        {
            // Creates an instance only if none exists, then replaces the interface, so calling
            // Initialize again swaps in the new one.
            if (m_instance == null)
            {
                m_instance = new GuiManager();
            }

            m_instance.GuiInterface = externalGui;
        }

        /// <summary>
        /// Maps an event name to its handlers in registration order. The lists hold Delegate so one
        /// name can mix handlers of different Callback arities, which Post then filters by cast.
        /// </summary>
        private Dictionary<string, List<Delegate>> m_messages = new Dictionary<string, List<Delegate>>();
        private IGuiInterface m_guiInterface = null;

        private GuiManager()
        {
        }

        public void AddHandler(string eventType, Callback handler)
        {
            // The list is created on the first registration for a name. The four AddHandler
            // overloads differ only in the delegate type they accept.
            if (!m_messages.ContainsKey(eventType))
                m_messages[eventType] = new List<Delegate>();

            m_messages[eventType].Add(handler);
        }

        public void AddHandler<T>(string eventType, Callback<T> handler)
        {
            if (!m_messages.ContainsKey(eventType))
                m_messages[eventType] = new List<Delegate>();

            m_messages[eventType].Add(handler);
        }

        public void AddHandler<T, U>(string eventType, Callback<T, U> handler)
        {
            if (!m_messages.ContainsKey(eventType))
                m_messages[eventType] = new List<Delegate>();

            m_messages[eventType].Add(handler);
        }

        public void AddHandler<T, U, V>(string eventType, Callback<T, U, V> handler)
        {
            if (!m_messages.ContainsKey(eventType))
                m_messages[eventType] = new List<Delegate>();

            m_messages[eventType].Add(handler);
        }

        public void RemoveHandler(string eventType, Callback handler)
        {
            // Delegates compare equal by target and method, so a handler built again from the same
            // method group still matches. Only one occurrence is removed, and an emptied list
            // stays in the dictionary.
            if (m_messages.ContainsKey(eventType) && m_messages[eventType].Contains(handler))
                m_messages[eventType].Remove(handler);
        }

        public void RemoveHandler<T>(string eventType, Callback<T> handler)
        {
            if (m_messages.ContainsKey(eventType) && m_messages[eventType].Contains(handler))
                m_messages[eventType].Remove(handler);
        }

        public void RemoveHandler<T, U>(string eventType, Callback<T, U> handler)
        {
            if (m_messages.ContainsKey(eventType) && m_messages[eventType].Contains(handler))
                m_messages[eventType].Remove(handler);
        }

        public void RemoveHandler<T, U, V>(string eventType, Callback<T, U, V> handler)
        {
            if (m_messages.ContainsKey(eventType) && m_messages[eventType].Contains(handler))
                m_messages[eventType].Remove(handler);
        }

        public void Post(string eventType)
        {
            List<Delegate> messageHandlers;

            // An event name with no registrations is ignored without logging.
            if (m_messages.TryGetValue(eventType, out messageHandlers))
            {
                //Normal Callback
                foreach(Delegate d in messageHandlers.ToArray())
                {
                    // The loop runs over a ToArray copy, so a handler may add or remove handlers
                    // for this same name during the post without breaking the iteration.
                    Callback castedDelegate = d as Callback;

                    // A handler registered with another signature fails the cast and is logged
                    // instead of called. For example, AddHandler<string>("X", f) followed by
                    // Post("X") logs an error and never runs f, while matching handlers for "X"
                    // still run.
                    if (castedDelegate != null)
                    {
                        castedDelegate();
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Error, "Message {0} failed to post.", eventType);
                    }
                }
            }
        }

        public void Post<T>(string eventType, T arg1)
        {
            List<Delegate> messageHandlers;

            if (m_messages.TryGetValue(eventType, out messageHandlers))
            {
                //Normal Callback
                foreach(Delegate d in messageHandlers.ToArray())
                {
                    // The cast needs the exact Callback<T>, so a handler registered as
                    // Callback<int> is not run by Post<long> even though the value would convert.
                    Callback<T> castedDelegate = d as Callback<T>;

                    if (castedDelegate != null)
                    {
                        castedDelegate(arg1);
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Error, "Message {0} failed to post.", eventType);
                    }
                }
            }
        }

        public void Post<T, U>(string eventType, T arg1, U arg2)
        {
            List<Delegate> messageHandlers;

            if (m_messages.TryGetValue(eventType, out messageHandlers))
            {
                //Normal Callback
                foreach (Delegate d in messageHandlers.ToArray())
                {
                    // Same rule for two arguments: both type arguments must equal those the
                    // handler was registered with.
                    Callback<T, U> castedDelegate = d as Callback<T, U>;

                    if (castedDelegate != null)
                    {
                        castedDelegate(arg1, arg2);
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Error, "Message {0} failed to post.", eventType);
                    }
                }
            }
        }

        public void Post<T, U, V>(string eventType, T arg1, U arg2, V arg3)
        {
            List<Delegate> messageHandlers;

            if (m_messages.TryGetValue(eventType, out messageHandlers))
            {
                foreach(Delegate d in messageHandlers.ToArray())
                { 
                    //Normal Callback
                    Callback<T, U, V> castedDelegate = d as Callback<T, U, V>;

                    // Same cast filter for three arguments; each mismatched handler produces its
                    // own error log line.
                    if (castedDelegate != null)
                    {
                        castedDelegate(arg1, arg2, arg3);
                    }
                    else
                    {
                        Debugger.LogFormat(Debugger.Severity.Error, "Message {0} failed to post.", eventType);
                    }
                }
            }
        }
    }
}
