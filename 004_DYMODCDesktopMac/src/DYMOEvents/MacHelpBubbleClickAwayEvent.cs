using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// The user clicked outside the help bubble; the payload is the view controller that saw the click.
    /// </summary>
    public class MacHelpBubbleClickAwayEvent : DYMOEvent<object>
    {
    }
}
