using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The text object with this name is to take typed text.
    /// </summary>
    public class SetTextObjectAsTypeableEvent : DYMOEvent<string>
    {
    }
}
