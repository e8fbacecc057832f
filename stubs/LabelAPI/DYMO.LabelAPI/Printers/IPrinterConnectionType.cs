// Stand-in for the label engine's IPrinterConnectionType: how a printer is connected.
using DYMO.LabelAPI.Helpers;

namespace DYMO.LabelAPI
{
    public interface IPrinterConnectionType
    {
        ConnectionType ConnectionType { get; }
    }
}
