using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The favorite clip art changed.
    /// </summary>
    public class FavoriteClipArtChangedEvent : DYMOEvent<object>
    {
    }
}
