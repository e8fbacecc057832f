/*
 * Tracks which paper is chosen for a printer in standalone use. It follows the printer selected in
 * a PrinterRegionBaseModel and listens to roll status events from that printer's communication
 * object. When the printer changes, it moves its roll event subscription to the new printer, picks
 * a label, and raises the label list and printer change notifications. Commit writes the chosen
 * label to the consumable service as a custom, incomplete selection.
 */
using System.Windows;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Public.Interfaces;

namespace DYMO.DCDesktop.Models
{
	public class PaperRegionStandaloneModel : PaperRegionBaseModel
	{
		private IPrinter _cachedPrinter;

		private ILabelInfo<IPaperInfo> _currentLabelInfo;

		public override ILabelInfo<IPaperInfo> CurrentLabelInfo
		{
			get
			{
				return _currentLabelInfo;
			}
			set
			{
				_currentLabelInfo = value;
				// The field is set before the change notification runs, so anything that reads
				// CurrentLabelInfo during it sees the new value.
				OnCurrentLabelInfoChanged();
			}
		}

		/// <summary>
		/// This is recomputed on every read from the consumable service, using the cached printer's
		/// driver name.
		/// </summary>
		public override EnumerableCollection<ILabelInfo<IPaperInfo>> LabelInfos => ServiceLocator.Instance.CreateServiceFromInterface<IConsumableService>().Value.ConsumablesForPrinter(_cachedPrinter.DriverName);

		public override ILabelInfo<IPaperInfo> LabelInPrinter
		{
			get
			{
				if (_cachedPrinter.PrinterCommunication is IRollStatus rs)
				{
					return rs.CurrentConsumable;
				}
				return null;
			}
		}

		public override IPrinterCommunication PrinterCommunication => _cachedPrinter.PrinterCommunication;

		public PaperRegionStandaloneModel(PrinterRegionBaseModel model)
		{
			model.PrinterChanged += Model_PrinterChanged;
			_cachedPrinter = model.CurrentPrinter;
			// Until the printer changes, the constructor uses the default paper and ignores any
			// loaded roll.
			CurrentLabelInfo = ConsumableService.DefaultPaperForPrinter(model.CurrentPrinter, true);
			HookPrinterEvents();
		}

		public override void Commit()
		{
			ConsumableService.SetCurrentLabelInfo(CurrentLabelInfo, ELabelInfoSelection.Custom, markComplete: false);
		}

		private void Model_PrinterChanged(object sender, IPrinter e)
		{
			// The unhook must run before _cachedPrinter is replaced, because it finds the old roll
			// status object through the cached printer.
			UnhookPrinterEvents();
			_cachedPrinter = e;
			// A loaded roll is used only when it is valid and reports a consumable. In every other
			// case, including a communication object without roll status, the printer's default
			// paper is used.
			if (_cachedPrinter.PrinterCommunication is IRollStatus rs && rs.RollValidity == ERollValidity.Valid && rs.CurrentConsumable != null)
			{
				CurrentLabelInfo = rs.CurrentConsumable;
			}
			else
			{
				CurrentLabelInfo = ConsumableService.DefaultPaperForPrinter(_cachedPrinter, true);
			}
			OnLabelInfosChanged();
			OnPrinterChanged();
			HookPrinterEvents();
		}

		private void HookPrinterEvents()
		{
			if (_cachedPrinter.PrinterCommunication is IRollStatus rs)
			{
				rs.ConsumableChanged += Rs_ConsumableChanged;
			}
		}

		private void UnhookPrinterEvents()
		{
			// Tolerates a null cached printer, so Dispose and a printer change can both call it
			// safely when no printer was set.
			if (_cachedPrinter != null && _cachedPrinter.PrinterCommunication is IRollStatus rs)
			{
				rs.ConsumableChanged -= Rs_ConsumableChanged;
			}
		}

		private void Rs_ConsumableChanged(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnown, string skuNumber)
		{
			// Only a change with a blank SKU refreshes the label list. A change that carries an
			// SKU does nothing here.
			if (string.IsNullOrWhiteSpace(skuNumber))
			{
				OnLabelInfosChanged();
			}
		}

		public override void Dispose()
		{
			UnhookPrinterEvents();
		}
	}
}
