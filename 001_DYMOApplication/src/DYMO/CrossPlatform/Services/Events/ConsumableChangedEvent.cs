using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The current label info (the consumable the label is designed for) changed.
    /// </summary>
    public class ConsumableChangedEvent : DYMOEvent<ILabelInfo<IPaperInfo>>
    {
    }
}
