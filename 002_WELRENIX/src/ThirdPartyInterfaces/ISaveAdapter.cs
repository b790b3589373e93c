using WELRENIX.Main;
using WELRENIX.Save;

namespace WELRENIX.ThirdPartyInterfaces
{
    /// <summary>
    /// This is an interface to which save/load systems must adhere.
    /// </summary>
    public interface ISaveAdapter : IWelrenixObject
    {
        /// <summary>
        /// Return a PersistedData object loaded for the given save.
        /// </summary>
        PersistedData LoadGame(GameSave saveInfo);

        /// <summary>
        /// Given a save and a PersistedData object, serialize the PersistedData for that save.
        /// </summary>
        bool SaveGame(GameSave saveInfo, PersistedData saveData);

        /// <summary>
        /// Return a StatData object loaded from a given file
        /// </summary>
        StatData LoadStats(string fileName);

        /// <summary>
        /// Given a file name and a StatData object, serialize the StatData to the given file.
        /// </summary>
        bool SaveStats(string fileName, StatData statData);
    }
}
