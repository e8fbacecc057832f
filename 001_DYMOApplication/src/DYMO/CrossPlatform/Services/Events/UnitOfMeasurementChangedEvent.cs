using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The unit of measurement changed.
    /// </summary>
    public class UnitOfMeasurementChangedEvent : DYMOEvent<EMeasurementType>
    {
    }
}
