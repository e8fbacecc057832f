using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The data row shown on the label changed; the payload is its index.
    /// </summary>
    public class CurrentRowChangedEvent : DYMOEvent<int>
    {
    }
}
