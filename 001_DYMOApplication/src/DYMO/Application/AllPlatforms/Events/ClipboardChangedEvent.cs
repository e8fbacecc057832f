using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.Application.AllPlatforms.Events
{
    /// <summary>
    /// The content of the clipboard changed; the payload is the new content.
    /// </summary>
    public class ClipboardChangedEvent : DYMOEvent<object>
    {
    }
}
