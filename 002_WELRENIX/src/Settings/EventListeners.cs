/*
 * Two event types derived from EventBase that carry no data and differ only by type.
 */
using WELRENIX.EventSystem;

namespace WELRENIX.Settings
{
    // Events -----------------------------------------------------------------
    
    public class SettingsInitializedEvent : EventBase { }

    public class SettingsSavedEvent : EventBase { }
}
