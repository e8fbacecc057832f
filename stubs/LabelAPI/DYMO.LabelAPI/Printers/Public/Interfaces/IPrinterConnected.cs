// Stand-in for the label engine's IPrinterConnected: the connection state of a printer.
using System;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IPrinterConnected
    {
        bool Connected { get; }

        event EventHandler<bool> ConnectionChanged;
    }
}
