using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published when the roll in the current printer changes.
    /// </summary>
    public class ConsumableInPrinterChangedEvent : DYMOEvent<ConsumableInPrinterChangedArgs>
    {
    }
}
