using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Opens a view model's view in a modal dialog over the main window.
    /// </summary>
    public class ShowDialogWindowEvent : DYMOEvent<ShowDialogWindowPacket>
    {
    }
}
