using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The zoom level changed; 1 is 100 percent.
    /// </summary>
    public class ZoomChangedEvent : DYMOEvent<double>
    {
    }
}
