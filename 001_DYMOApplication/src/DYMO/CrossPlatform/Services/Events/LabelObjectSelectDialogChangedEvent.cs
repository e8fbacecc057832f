using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The label objects picked in the object selection dialog changed.
    /// </summary>
    public class LabelObjectSelectDialogChangedEvent : DYMOEvent<EnumerableCollection<ILabelObject>>
    {
    }
}
