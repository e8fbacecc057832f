using System.Collections.Generic;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published by the printer service when printers are found or go away; the payload is the
    /// printers now available.
    /// </summary>
    public class AvailablePrintersChangedEvent : DYMOEvent<IEnumerable<IPrinter>>
    {
    }
}
