using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Events
{
    /// <summary>
    /// Asks the main window to show its lightbox; a content that is a view model is shown in it
    /// as a dialog.
    /// </summary>
    public class LightboxRequestedEvent : DYMOEvent<LightBoxRequest> { }

    public class LightBoxRequest
    {
        public LightBoxRequest(object content)
        {
            Content = content;
        }

        public object Content { get; }
    }

    /// <summary>
    /// The lightbox closes; the payload is the view model that closed it.
    /// </summary>
    public class LightboxCloseEvent : DYMOEvent<object> { }
}
