using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A favourite label was double-clicked in the open-label page.
    /// </summary>
    public class FavoriteLabelDoubleClickedEvent : DYMOEvent<FavoriteLabelWrapper>
    {
    }
}
