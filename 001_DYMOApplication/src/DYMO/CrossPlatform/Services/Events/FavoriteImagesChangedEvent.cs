using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The favorite images changed.
    /// </summary>
    public class FavoriteImagesChangedEvent : DYMOEvent<object>
    {
    }
}
