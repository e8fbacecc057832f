// Stand-in for the label engine's IPrinterError: the errors a printer reports.
using System;

namespace DYMO.LabelAPI.Public.Interfaces
{
    public interface IPrinterError
    {
        string[] Errors { get; }

        event EventHandler<string[]> PrinterErrorsChanged;
    }
}
