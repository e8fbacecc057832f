/*
 * Passes selection straight to the shared printer service, skipping the call when the printer is
 * already current, and raises PrinterChanged either way.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public class PrinterRegionServiceModel : PrinterRegionBaseModel
	{
		public override IPrinter CurrentPrinter => PrinterService.CurrentPrinter;

		public override async Task SetCurrentPrinter(IPrinter printer)
		{
			if (PrinterService.CurrentPrinter != printer)
			{
				await PrinterService.SetCurrentPrinter(printer);
			}
			OnPrinterChanged();
		}
	}
}
