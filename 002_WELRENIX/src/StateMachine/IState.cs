namespace WELRENIX.StateMachine
{
    /// <summary>
    /// A generic state for use w/ StateMachine objects.
    /// </summary>
    public interface IState<T>
    {
        /// <summary>
        /// IsCompleted lets the machine know when to leave the state.
        /// </summary>
        string Name { get; }
        bool IsCompleted { get; }

        /// <summary>
        /// Enter, Execute and Exit all receive the owner, so one state object can serve several
        /// owners.
        /// </summary>
        void Enter(T owner);
        void Execute(T owner);
        void Exit(T owner);
    }
}
