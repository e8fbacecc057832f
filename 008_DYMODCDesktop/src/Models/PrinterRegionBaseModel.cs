/*
 * Abstract base for models that choose a printer. It exposes the current printer, the list of
 * printers, and change events. Each subclass decides where the current printer is stored and how
 * selection happens. At construction it subscribes to the event service's available printers event
 * and passes it on as PrintersChanged.
 */
using System;
using DYMO.CrossPlatform.Services.Events;
using System.Collections.Generic;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public abstract class PrinterRegionBaseModel
	{
		protected IPrinterService PrinterService => ServiceLocator.Instance.CreateServiceFromInterface<IPrinterService>().Value;

		public abstract IPrinter CurrentPrinter { get; }

		public event EventHandler<IPrinter> PrinterChanged;
		/// <summary>
		/// The event argument is whatever CurrentPrinter returns at the moment the event is raised.
		/// </summary>
		protected void OnPrinterChanged() => PrinterChanged?.Invoke(this, CurrentPrinter);

		public event EventHandler PrintersChanged;
		protected void OnPrintersChanged() => PrintersChanged?.Invoke(this, EventArgs.Empty);

		public virtual EnumerableCollection<IPrinter> Printers => PrinterService.Printers;

		protected PrinterRegionBaseModel()
		{
			ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<AvailablePrintersChangedEvent>().Subscribe(OnAvailablePrintersChanged);
		}

		public abstract Task SetCurrentPrinter(IPrinter printer);

		/// <summary>
		/// By default committing does nothing. Subclasses that hold a local selection override it.
		/// </summary>
		public virtual Task Commit()
		{
			return Task.CompletedTask;
		}

		private void OnAvailablePrintersChanged(IEnumerable<IPrinter> obj)
		{
			OnPrintersChanged();
		}
	}
}
