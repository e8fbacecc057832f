using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A help bubble closed; the payload is the bubble view.
    /// </summary>
    public class MacHelpBubbleClosedEvent : DYMOEvent<object>
    {
    }
}
