using DYMO.Application.AllPlatforms.Enums;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Shows a help bubble beside a view; a null bundle in the info closes it.
    /// </summary>
    public class MacHelpBubbleEvent : DYMOEvent<MacHelpBubbleInfo>
    {
    }
}
