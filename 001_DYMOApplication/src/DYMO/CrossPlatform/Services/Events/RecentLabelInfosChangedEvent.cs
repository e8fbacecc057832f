using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// A label info was added to the recently used ones.
    /// </summary>
    public class RecentLabelInfosChangedEvent : DYMOEvent<ILabelInfo<IPaperInfo>>
    {
    }
}
