/*
 * Process-wide registry of live game objects, reached through a lazily created singleton. Objects
 * are added and removed by reference, and callers look up services or every object of a type by
 * runtime type checks over the registration list. The command handler is resolved the same way, so
 * it exists only once something implementing ICommandHandler has been registered.
 */
using System.Collections.Generic;
using WELRENIX.GUI;
using WELRENIX.Input;

namespace WELRENIX.Main
{
    public class GameController
    {
        private static GameController m_instance;

        /// <summary>
        /// Kept in registration order; duplicates are allowed, so the same object can be listed
        /// twice.
        /// </summary>
        private List<IWelrenixObject> m_registeredObjects = new List<IWelrenixObject>();

        private GameController()
        {
        }

        public static GameController Instance
        {
            get
            {
                if (m_instance == null) { m_instance = new GameController(); }
                return m_instance;
            }
        }

        /// <summary>
        /// Null when no registered object implements ICommandHandler.
        /// </summary>
        public ICommandHandler CommandHandler { get { return GetObject<ICommandHandler>(); } }

        public void SetGuiInterface(IGuiInterface gui)
        {
            GuiManager.Initialize(gui);
        }

        public void RegisterObject(IWelrenixObject obj)
        {
            if (obj != null)
            {
                m_registeredObjects.Add(obj);
            }
        }

        public void UnregisterObject(IWelrenixObject obj)
        {
            if (obj != null)
            {
                // List.Remove drops only the first occurrence when an object was registered more
                // than once.
                m_registeredObjects.Remove(obj);
            }
        }

        /// <summary>
        /// Returns the earliest-registered object assignable to T, or null if none matches.
        /// </summary>
        public T GetObject<T>() where T : class, IWelrenixObject
        {
            if (m_registeredObjects != null && m_registeredObjects.Count > 0)
            {
                foreach (IWelrenixObject obj in m_registeredObjects)
                {
                    if (obj is T)
                    {
                        return obj as T;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Always returns a new list, possibly empty, so callers may enumerate it while the
        /// registry changes.
        /// </summary>
        public IEnumerable<T> GetObjects<T>() where T : class, IWelrenixObject
        {
            List<T> objects = new List<T>();
            if (m_registeredObjects != null && m_registeredObjects.Count > 0)
            {
                foreach (IWelrenixObject obj in m_registeredObjects)
                {
                    if (obj is T)
                    {
                        objects.Add(obj as T);
                    }
                }
            }
            return objects;
        }
    }
}
