using DYMO.LabelAPI.Interfaces;

namespace DYMO.CrossPlatform.Services.Events
{
    /// <summary>
    /// The payload of PrinterChangedEvent: the printer that was current and the one that is now.
    /// Either may be null.
    /// </summary>
    public class PrinterChange
    {
        public PrinterChange(IPrinter oldPrinter, IPrinter newPrinter)
        {
            OldPrinter = oldPrinter;
            NewPrinter = newPrinter;
        }

        public IPrinter OldPrinter { get; }

        public IPrinter NewPrinter { get; }
    }
}
