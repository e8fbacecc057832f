using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published by the label error service when a scan finds another set of errors.
    /// </summary>
    public class LabelErrorsChangedEvent : DYMOEvent<IEnumerable<LabelObjectError>>
    {
    }
}
