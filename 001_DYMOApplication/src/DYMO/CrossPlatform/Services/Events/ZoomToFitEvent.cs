using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The label is to be zoomed to fit its view; the payload is the requester.
    /// </summary>
    public class ZoomToFitEvent : DYMOEvent<object>
    {
    }
}
