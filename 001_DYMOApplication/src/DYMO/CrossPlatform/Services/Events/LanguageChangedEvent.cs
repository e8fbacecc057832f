using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The user interface language changed; the payload is its name.
    /// </summary>
    public class LanguageChangedEvent : DYMOEvent<string>
    {
    }
}
