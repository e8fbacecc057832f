using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Opens the settings page; the payload is the sender (the application menu).
    /// </summary>
    public class ShowSettingsEvent : DYMOEvent<object>
    {
    }
}
