using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The label object whose property tab became active.
    /// </summary>
    public class LabelObjectActiveTabChangedEvent : DYMOEvent<ILabelObject>
    {
    }
}
