using DYMO.LabelAPI.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A label template was double-clicked in the template selection.
    /// </summary>
    public class LabelDoubleClickedEvent : DYMOEvent<ILabel<ILayoutManager>>
    {
    }
}
