using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// Published by the printer service when the roll of the current printer reports a change.
    /// </summary>
    public class RollStatusChangedEvent : DYMOEvent<IRollStatus>
    {
    }
}
