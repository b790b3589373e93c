namespace WELRENIX.Input
{
    using System.Collections.Generic;

    using EventSystem;
    using GUI;

    /// <summary>
    /// Manages all input for the game engine.
    /// </summary>
    public class InputManager
    {
        //##############################
        /// <summary> Reference to the singleton. </summary>
        private static readonly InputManager m_instance = new InputManager();

        /// <summary> Registry of input handlers. </summary>
        private List<IInputHandler> m_inputHandlers = new List<IInputHandler>();

        /// <summary> If false input will not get processed. </summary>
        private bool m_enabled = true;

        /// <summary>
        /// Pushed to every registered handler, in the same way as Enabled.
        /// </summary>
        private bool m_blocked = false;

        /// <summary>
        /// Prevents a default instance of the <see cref="WELRENIX.Input.InputManager"/> class from being created.
        /// </summary>
        private InputManager()
        {

        }

        //##############################
        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static InputManager Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether input processing is done.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return m_enabled; }
            set { 
                m_enabled = value;
                // The value is copied to each handler registered now. A handler added later keeps
                // its own value until this is set again.
                m_inputHandlers.ForEach(i => i.Enabled = m_enabled);
            }
        }

		//##############################
		/// <summary>
		///	If set to <c>true</c> all input will be blocked.
		/// </summary>
		/// <value><c>true</c> if blocked; otherwise, <c>false</c>.</value>
		public bool InputBlocked
		{
			get { return m_blocked; }
			set { 
                m_blocked = value;
                // Like Enabled, this applies only to handlers registered at the time it is set.
                m_inputHandlers.ForEach(i => i.InputBlocked = m_blocked);
            }
		}

        //##############################
        /// <summary>
        /// Adds a new input handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public void AddInputHandler(IInputHandler handler)
        {
            // Registering the same handler twice is ignored with a warning, so each handler
            // appears only once.
            if (!m_inputHandlers.Contains(handler))
            {
                m_inputHandlers.Add(handler);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "Input handler named {0} is already registered with the InputManager.", handler.Name);
            }
        }

        //##############################
        /// <summary>
        /// Removes an input handler.
        /// </summary>
        /// <param name="handler">Handler.</param>
        public void RemoveInputHandler(IInputHandler handler)
        {
            // Removing a handler that is not registered only logs a warning.
            if (m_inputHandlers.Contains(handler))
            {
                m_inputHandlers.Remove(handler);
            }
            else
            {
                Debugger.LogFormat(Debugger.Severity.Warning, "No input handler named {0} registered with InputManager, ignoring remove call.", handler.Name);
            }
        }

        public T GetInputHandler<T>() where T : class, IInputHandler
        {
            // Returns the first registered handler assignable to T, in registration order, or null
            // if there is none.
            return m_inputHandlers.Find(i => i is T) as T;
        }
	}
}
