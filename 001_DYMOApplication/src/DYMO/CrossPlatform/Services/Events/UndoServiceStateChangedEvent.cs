using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The undo stack changed: a step was done, undone or redone.
    /// </summary>
    public class UndoServiceStateChangedEvent : DYMOEvent<EUndoServiceState>
    {
    }
}
