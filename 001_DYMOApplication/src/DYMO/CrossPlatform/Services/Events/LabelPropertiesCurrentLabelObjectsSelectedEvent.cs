using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The label properties panel selected the current label objects.
    /// </summary>
    public class LabelPropertiesCurrentLabelObjectsSelectedEvent : DYMOEvent<bool>
    {
    }
}
