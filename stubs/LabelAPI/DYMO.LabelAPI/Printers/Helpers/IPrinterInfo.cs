// Stand-in for the label engine's IPrinterInfo: whether a printer is connected, and how.
using System;
using System.Threading.Tasks;

namespace DYMO.LabelAPI.Helpers
{
    public interface IPrinterInfo
    {
        bool IsConnected { get; }

        bool IsNetworkPrinter { get; }

        event EventHandler<bool> IsConnectedChanged;

        /// <summary>
        /// Reads the connection state again.
        /// </summary>
        Task RefreshPrinterConnection();
    }
}
