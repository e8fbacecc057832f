using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The current label was replaced, or its content changed.
    /// </summary>
    public class CurrentLabelChangedEvent : DYMOEvent<ILabel<ILayoutManager>>
    {
    }
}
