/*
 * Objects that expose a unique ID string and their current ObjectState.
 */
using WELRENIX.GameData;
using WELRENIX.GameData.Serializables;

namespace WELRENIX.Main
{
    public interface ICanHasState
    {
        string GetUniqueID();

        ObjectState GetCurrentState();
    }
}
