// Stand-in for the label engine's IPrinterCommunication: the connection object of a printer; what it can do is told by the other interfaces it implements.
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IPrinterCommunication
    {
        /// <summary>
        /// Starts talking to the printer when it becomes the current one.
        /// </summary>
        Task Activate(bool forceCompleteRefresh);

        Task Deactivate();
    }
}
