/*
 * Marker events posted when a game has been loaded or saved; they carry no data.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Save
{
    #region SaveSystem
    public class GameLoaded : EventBase
    { }

    public class GameSaved : EventBase
    { }
    #endregion
}
