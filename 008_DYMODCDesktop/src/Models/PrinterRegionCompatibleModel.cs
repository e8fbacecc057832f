/*
 * Lists only compatible printers, and passes selection to the shared printer service. While the
 * switch runs, the consumable service is told to ignore the printer change. It does not raise
 * PrinterChanged itself.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public class PrinterRegionCompatibleModel : PrinterRegionBaseModel
	{
		private IConsumableService _consumableService;
		private IConsumableService ConsumableService => _consumableService ?? (_consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value);
		public override IPrinter CurrentPrinter => PrinterService.CurrentPrinter;

		public override async Task SetCurrentPrinter(IPrinter printer)
		{
			// The flag is set for the whole switch, including when the printer is already current,
			// and it is cleared after the awaited call finishes.
			ConsumableService.IgnorePrinterChange = true;
			if (PrinterService.CurrentPrinter != printer)
			{
				await PrinterService.SetCurrentPrinter(printer);
			}

			ConsumableService.IgnorePrinterChange = false;
		}

		public override EnumerableCollection<IPrinter> Printers => PrinterService.CompatiblePrinters;
	}
}
