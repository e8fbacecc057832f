using System.Collections.Generic;
using System.Threading.Tasks;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.Interfaces
{
    /// <summary>
    /// Keeps the printer firmware the update server offers and has the printers checked for
    /// updates.
    /// </summary>
    public interface IFirmwareService
    {
        /// <returns>True when the offered firmware differs from what was kept before.</returns>
        bool UpdateAvailableFirmwares(IEnumerable<IFwUpdateItem> firmwares);

        Task CheckAllPrinters();

        Task CheckPrinterUpdates(IPrinterCommunication printerCommunication);
    }
}
