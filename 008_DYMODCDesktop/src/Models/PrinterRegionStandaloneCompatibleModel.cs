/*
 * Offers only the printers that support one label info fixed at construction. It keeps its own
 * selection and never touches the shared printer service.
 */
using System.Linq;
using System.Threading.Tasks;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public sealed class PrinterRegionStandaloneCompatibleModel : PrinterRegionBaseModel
	{
		private readonly ILabelInfo<IPaperInfo> _labelInfo;

		private IConsumableService _consumableService;
		private IConsumableService ConsumableService => _consumableService ?? (_consumableService = ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value);

		private IPrinter _currentPrinter;

		public PrinterRegionStandaloneCompatibleModel(ILabelInfo<IPaperInfo> info)
		{
			_labelInfo = info;
			// Takes the first supporting printer, or null when none supports the label.
			_currentPrinter = Printers.FirstOrDefault();
		}

		public override IPrinter CurrentPrinter => _currentPrinter;

		/// <summary>
		/// This only stores the printer. It raises no PrinterChanged event.
		/// </summary>
		public override Task SetCurrentPrinter(IPrinter printer)
		{
			_currentPrinter = printer;
			return Task.CompletedTask;
		}

		/// <summary>
		/// The list is filtered again on every read, so the result follows the printer service's
		/// current list.
		/// </summary>
		public override EnumerableCollection<IPrinter> Printers => new EnumerableCollection<IPrinter>(PrinterService.Printers.Where(printer => ConsumableService.DoesPrinterSupportLabelInfo(_labelInfo, printer, "")));
	}
}
