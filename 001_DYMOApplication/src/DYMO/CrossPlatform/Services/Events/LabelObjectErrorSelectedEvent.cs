using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The name of the label object whose error was selected.
    /// </summary>
    public class LabelObjectErrorSelectedEvent : DYMOEvent<string>
    {
    }
}
