using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The layout of the current label was locked or unlocked.
    /// </summary>
    public class CurrentLabelLockedLayoutChanged : DYMOEvent<bool>
    {
    }
}
