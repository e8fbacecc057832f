using System.Threading.Tasks;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A page asks the main window to open a dialog; the payload completes when the dialog is done.
    /// </summary>
    public class MainWindowDialogRequested : DYMOEvent<TaskCompletionSource<bool>>
    {
    }
}
