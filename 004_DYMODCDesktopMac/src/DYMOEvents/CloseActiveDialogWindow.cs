using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// Closes the modal dialog that is open; the payload is the dialog result.
    /// </summary>
    public class CloseActiveDialogWindow : DYMOEvent<bool>
    {
    }
}
