/*
 * Transition contract with intro and outro phases, handlers that receive the transition itself,
 * and Destroy.
 */
using WELRENIX.Main;

namespace WELRENIX.TransitionSystem
{
    public delegate void TransitionStateHandler(ITransition transition);

    public interface ITransition : IWelrenixObject
    {
        void Intro();
        void Outro();

        void AddDelegate(TransitionStateHandler handler);
        void RemoveDelegate(TransitionStateHandler handler);

        void Destroy();
    }
}
