using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Events
{
    /// <summary>
    /// Asks the main window to blur its region behind a lightbox, or to clear the blur.
    /// </summary>
    public class BlurRequestEvent : DYMOEvent<BlurRequestArgs> { }

    public class BlurRequestArgs
    {
        public BlurRequestArgs(bool shouldBlur)
        {
            IsBlurred = shouldBlur;
        }

        public bool IsBlurred { get; }
    }
}
