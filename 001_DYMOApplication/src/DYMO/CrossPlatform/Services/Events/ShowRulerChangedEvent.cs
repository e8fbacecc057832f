using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The rulers were shown or hidden.
    /// </summary>
    public class ShowRulerChangedEvent : DYMOEvent<bool>
    {
    }
}
