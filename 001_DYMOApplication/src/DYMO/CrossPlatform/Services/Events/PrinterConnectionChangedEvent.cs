using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published by the printer service when a printer connects or disconnects; the payload is
    /// that printer's communication.
    /// </summary>
    public class PrinterConnectionChangedEvent : DYMOEvent<IPrinterCommunication>
    {
    }
}
