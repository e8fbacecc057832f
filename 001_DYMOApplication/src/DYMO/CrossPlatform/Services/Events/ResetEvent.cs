using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The preferences were reset to their defaults.
    /// </summary>
    public class ResetEvent : DYMOEvent<string>
    {
    }
}
