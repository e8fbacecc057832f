using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The recently used images and clip art changed.
    /// </summary>
    public class RecentImagesChangedEvent : DYMOEvent<object>
    {
    }
}
