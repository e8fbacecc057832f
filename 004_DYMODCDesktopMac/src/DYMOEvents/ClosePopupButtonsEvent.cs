using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Closes every open pop-up button; the payload is not used.
    /// </summary>
    public class ClosePopupButtonsEvent : DYMOEvent<object>
    {
    }
}
