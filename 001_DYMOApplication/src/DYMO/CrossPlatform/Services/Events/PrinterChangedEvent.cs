using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published by the printer service when another printer becomes current.
    /// </summary>
    public class PrinterChangedEvent : DYMOEvent<PrinterChange>
    {
    }
}
