using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The errors shown on the label objects are to be drawn again.
    /// </summary>
    public class LabelErrorsForMacChangedEvent : DYMOEvent<bool>
    {
    }
}
