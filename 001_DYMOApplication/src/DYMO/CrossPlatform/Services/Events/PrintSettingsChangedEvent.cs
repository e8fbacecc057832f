using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The print settings changed; the payload is the new settings.
    /// </summary>
    public class PrintSettingsChangedEvent : DYMOEvent<object>
    {
    }
}
