using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.CrossPlatform.Services.ServiceImplementations.Firmware
{
    [DYMOServiceExport(typeof(IFirmwareService))]
    public class FirmwareService : IFirmwareService
    {
        #region fields

        private readonly object _lock = new object();
        private List<IFwUpdateItem> _availableFirmwares = new List<IFwUpdateItem>();

        #endregion

        #region methods

        /// <summary>
        /// The offers are compared by their values, in order.
        /// </summary>
        public bool UpdateAvailableFirmwares(IEnumerable<IFwUpdateItem> firmwares)
        {
            List<IFwUpdateItem> offered = firmwares.ToList();
            lock (_lock)
            {
                if (offered.SequenceEqual(_availableFirmwares))
                    return false;
                _availableFirmwares = offered;
                return true;
            }
        }

        public async Task CheckAllPrinters()
        {
            IPrinterService printerService = ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;
            foreach (IPrinter printer in printerService.Printers.ToList())
                await CheckPrinterUpdates(printer.PrinterCommunication);
        }

        /// <summary>
        /// The printer's firmware manager tells whether the printer has an update; the printer is
        /// read again so that the manager reports it, and raises HasFirmwareUpdateChanged when it
        /// changed. Printers without firmware management are left alone.
        /// </summary>
        public Task CheckPrinterUpdates(IPrinterCommunication printerCommunication)
        {
            if (printerCommunication is ISupportFirmwareManagement && printerCommunication is IPrinterInfo printerInfo)
                return printerInfo.RefreshPrinterConnection();
            return Task.CompletedTask;
        }

        #endregion
    }
}
