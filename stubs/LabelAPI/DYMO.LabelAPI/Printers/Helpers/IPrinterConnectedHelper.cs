// Stand-in for the label engine's IPrinterConnectedHelper: the platform's test of a printer's connection.
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI.Helpers
{
    public interface IPrinterConnectedHelper
    {
        bool IsPrinterConnected(IPrinter target);
    }
}
