/*
 * Runs one state at a time for an owner. ChangeState exits the old state, remembers it as
 * previous, then enters the new one. Update executes the current state each tick until it reports
 * IsCompleted, and fires OnStateComplete once, on the tick it completes. Exit leaves the current
 * state and clears it.
 */
namespace WELRENIX.StateMachine
{
    public class StateMachine<T>
    {
        public delegate void Notify(IState<T> state);
        public Notify OnStateComplete;

        private T m_owner;
        private IState<T> m_currentState;
        private IState<T> m_previousState;

        public StateMachine(T owner)
        {
            m_owner = owner;
        }

        public void Update()
        {
            if (m_currentState != null && !m_currentState.IsCompleted)
            {
                m_currentState.Execute(m_owner);
                // The null recheck matters because Execute may call Exit on this machine through
                // the owner. A completed state is never executed again, so the notification fires
                // only once.
                if (m_currentState != null && m_currentState.IsCompleted)
                {
                    if (OnStateComplete != null)
                    {
                        OnStateComplete(m_currentState);
                    }
                }
            }
        }
        public void ChangeState(IState<T> state)
        {
            if (m_currentState != null)
            {
                m_previousState = m_currentState;
                m_previousState.Exit(m_owner);
            }

            m_currentState = state;
            m_currentState.Enter(m_owner);
        }
        /// <summary>
        /// ChangeState turns the current state into the previous one, so calling this twice toggles
        /// back and forth.
        /// </summary>
        public void Previous()
        {
            if (m_previousState != null)
            {
                ChangeState(m_previousState);
            }
        }

        public void Exit()
        {
            if (m_currentState != null)
            {
                m_currentState.Exit(m_owner);
                m_previousState = m_currentState;
                m_currentState = null;
            }
        }
    }
}
