using DYMO.Application.AllPlatforms.Enums;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// The help service moved to another help tip; the payload is null when no tip is shown.
    /// </summary>
    public class CurrentHelpTipChangedEvent : DYMOEvent<HelpTipBundle>
    {
    }
}
