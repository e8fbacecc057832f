using DYMO.CrossPlatform.Services.ServiceImplementations;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// The zoom of the label view; 1 is 100 percent. A change is announced with ZoomChangedEvent.
    /// </summary>
    public interface IZoomService
    {
        double ZoomLevel { get; set; }

        /// <summary>
        /// Moves the zoom to the next step in that direction.
        /// </summary>
        void IncrementZoom(EZoomDirection direction);

        /// <summary>
        /// Sets the zoom kept in the preferences.
        /// </summary>
        void LoadZoomLevelFromPreference();
    }
}
