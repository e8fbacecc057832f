using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The guides were shown or hidden.
    /// </summary>
    public class ShowGuidesChangedEvent : DYMOEvent<bool>
    {
    }
}
