using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// A data column was mapped to a label object; the payload is the object (a text object or
    /// another data mappable object).
    /// </summary>
    public class DataMappingAddedEvent : DYMOEvent<object>
    {
    }
}
