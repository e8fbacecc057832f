/*
 * Keeps a printer selection local to this model. It starts from the printer service's current
 * printer, switches the communication connection whenever the selection changes, and sends the
 * choice to the service only on Commit.
 */
using System;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public sealed class PrinterRegionStandaloneModel : PrinterRegionBaseModel
	{
		private readonly Task _initTask;

		private IPrinter _currentPrinter;

		public PrinterRegionStandaloneModel()
		{
			_initTask = SetCurrentPrinter(PrinterService.CurrentPrinter);
		}

		public override IPrinter CurrentPrinter => _currentPrinter;

		public override async Task SetCurrentPrinter(IPrinter printer)
		{
			// During the constructor's own call, _initTask is still null, because it is assigned
			// after that call returns. Later calls wait for that first activation to finish.
			if (_initTask != null && !_initTask.IsCompleted)
			{
				await _initTask;
			}
			if (_currentPrinter?.PrinterCommunication != null)
			{
				// The old printer is deactivated before the new one is activated, so only one
				// connection is active at a time.
				await _currentPrinter.PrinterCommunication.Deactivate();
			}
			_currentPrinter = printer;
			if (_currentPrinter?.PrinterCommunication != null)
			{
				try
				{
					await _currentPrinter.PrinterCommunication.Activate(forceCompleteRefresh: false);
				}
				catch (DYMOCommunicationException ex)
				{
					// Communication failures are logged, not thrown, so the selection and
					// PrinterChanged still go through.
					DYMOLog.Info(ex.ToString());
				}
			}
			OnPrinterChanged();
		}

		public override async Task Commit()
		{
			// The shared service gets the printer without saving it in settings.
			await PrinterService.SetCurrentPrinter(CurrentPrinter, saveInSettings: false);
		}
	}
}
