using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// All label objects are to be selected.
    /// </summary>
    public class SelectAllLabelObjectsEvent : DYMOEvent<bool>
    {
    }
}
