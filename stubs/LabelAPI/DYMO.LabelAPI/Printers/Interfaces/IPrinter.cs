// Stand-in for the label engine's IPrinter: a printer listed in the printers settings file.
using System.Collections.Generic;
using System.Threading.Tasks;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.LabelAPI.Interfaces
{
    public interface IPrinter
    {
        string Name { get; }

        string DriverName { get; }

        EPrinterFamily PrinterFamily { get; }

        Resolution Resolution { get; }

        /// <summary>
        /// The shortest label the printer feeds, in the label model's length unit.
        /// </summary>
        float MinimumLabelLength { get; }

        bool IsBatteryAvailable { get; }

        /// <summary>
        /// The connection object; the interfaces it implements tell what the printer can do.
        /// </summary>
        IPrinterCommunication PrinterCommunication { get; }

        bool IsAutoCutterSupported();

        Task ActivateCurrentPrinter(bool activate);

        Task DeactivateCurrentPrinter();

        Task Print(IEnumerable<ILabel<ILayoutManager>> labels, PrintParameters printParameters);
    }
}
