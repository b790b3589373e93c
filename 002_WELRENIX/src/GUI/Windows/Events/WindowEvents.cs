using WELRENIX.EventSystem;
using WELRENIX.Save;

namespace WELRENIX.GUI.Windows.Events
{
    /// <summary>
    /// Posted when a dialog that posts events has started showing.
    /// </summary>
    public class DialogLaunched : EventBase
    {
        public string CallbackID { get; private set; }

        public DialogLaunched(string callbackId)
        {
            CallbackID = callbackId;
        }
    }

    /// <summary>
    /// Posted when a dialog that posts events starts hiding.
    /// </summary>
    public class DialogClosed : EventBase
    {
        public string CallbackID { get; private set; }

        public DialogClosed(string callbackId)
        {
            CallbackID = callbackId;
        }
    }

    /// <summary>
    /// Asks the load and save window to delete the given save.
    /// </summary>
    public class DeleteSaveFile : EventBase
    {
        public GameSave info;

        public DeleteSaveFile(GameSave info)
        {
            this.info = info;
        }
    }

    public class OptionsWindowClosing : EventBase
    {
        public OptionsWindowClosing(FadingWindow current)
        {
        }
    }

    public class SkipCutscene : EventBase { }

    public class SkipCutsceneButtonHidden : EventBase { }

    public class EscMenuClosing : EventBase { }

    public class ResolutionChanged : EventBase
    {
        public ResolutionChanged(int width, int height, bool fullScreen)
        {
        }
    }
}
