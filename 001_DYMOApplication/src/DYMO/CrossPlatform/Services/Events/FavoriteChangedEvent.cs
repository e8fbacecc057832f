using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// An item was added to or removed from the favorites.
    /// </summary>
    public class FavoriteChangedEvent : DYMOEvent<FavoriteChangedArgs>
    {
    }
}
