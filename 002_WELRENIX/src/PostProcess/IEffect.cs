/*
 * Effect contract with activate, update and deactivate calls and an isDone flag.
 */
using UnityEngine;

namespace WELRENIX.PostProcess
{
    public interface IEffect
    {
        bool isDone { get; }
        void Activate();
        void Update();
        void Deactivate();
    }
}
