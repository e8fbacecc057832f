/*
 * Shows the dialogs and notifications that follow a label roll change: authentic-label and
 * side-mismatch toasts, new-label and unknown-label prompts, and the custom consumable download
 * flow. Public static members forward to one shared instance created when the type is first used.
 * Its constructor gets the interaction, custom consumable and ping services from the service
 * locator, so these must be registered before any static member is touched. The download flow runs
 * a prompt, a ping, a cloud lookup, a download dialog and then a completion box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DYMO.CloudflareAddin;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.Interfaces;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Common.ViewModels;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Printers;
using DYMO.LabelAPI.Public.Interfaces;
using DYMO.PrinterCommands;

namespace DYMO.DCDesktop.Misc
{
	public class RollStatusDialogHelper
	{
		private readonly IDesktopUserInteractionService _userInteractionService;
		private readonly ICustomConsumableService _customConsumableService;
		private readonly IPingService _pingService;

		/// <summary>
		/// Built when the type is first used; every static entry point shares it and so shares the
		/// open-dialog flag below.
		/// </summary>
		private static readonly RollStatusDialogHelper _instance = new RollStatusDialogHelper();

		/// <summary>
		/// True only while the download-complete box is awaited. A new-label prompt that sees it
		/// set closes the active window first.
		/// </summary>
		private bool _customConsumablesReadyDialogIsOpen = false;

		public RollStatusDialogHelper()
		{
			_userInteractionService = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopUserInteractionService>().Value;
			_customConsumableService = ServiceLocator.Instance.CreateServiceFromInterface<ICustomConsumableService>().Value;
			_pingService = ServiceLocator.Instance.CreateServiceFromInterface<IPingService>().Value;
		}

		public static Task ShowUnknownLabelDialog()
		{
			return _instance.ShowUnknownLabelDialogInternal();
		}

		public static void ShowAuthenticLabelsNotification()
		{
			_instance.ShowAuthenticLabelsNotificationInternal();
		}

		public static void ShowBothSidesDoNotMatchNotification(string side)
		{
			_instance.ShowBothSidesDoNotMatchNotificationInternal(side);
		}

		private void ShowAuthenticLabelsNotificationInternal()
		{
			_userInteractionService.ShowNotification(DesktopLoc.AuthenticLabels, TimeSpan.FromSeconds(3));

		}

		private void ShowBothSidesDoNotMatchNotificationInternal(string side)
		{
			// The second placeholder gets the opposite bay: Left gives Right, and any other value,
			// Right included, gives Left.
			_userInteractionService.ShowNotification(
				string.Format(DesktopLoc.NoLongerMatchBothSides, side,
					side == EActiveBay.Left.ToString() ? EActiveBay.Right.ToString() : EActiveBay.Left.ToString()),
				TimeSpan.FromSeconds(3));
		}

		public static Task<bool> HandleConsumableChangeAsync(ILabelInfo<IPaperInfo> newConsumable, ILabelInfo<IPaperInfo> lastKnownConsumable, ILabelInfo<IPaperInfo> currentConsumable, IPrinterCommunication printerCommunication, string dialogTitle, string dialogMessage)
		{
			// Only a roll that differs from both the last known and the current roll opens the
			// dialog, whose answer is returned. A roll equal to the last known one shows the
			// authentic-labels toast. A roll equal only to the current one, or a null roll, shows
			// nothing. All these non-dialog cases complete with false.
			if (newConsumable != null)
			{
				if (!ComparisonHelper.AreEqual(newConsumable, lastKnownConsumable) &&
					!ComparisonHelper.AreEqual(newConsumable, currentConsumable))
				{
					return _instance.ShowNewLabelDetectedDialogInternal(dialogTitle, dialogMessage, printerCommunication, lastKnownConsumable);
				}

				if (ComparisonHelper.AreEqual(newConsumable, lastKnownConsumable))
				{
					ShowAuthenticLabelsNotification();
				}

			}

			return Task.FromResult(false);
		}

		private async Task<bool> ShowNewLabelDetectedDialogInternal(string title, string message, IPrinterCommunication communication, ILabelInfo<IPaperInfo> oldLabelInfo = null)
		{
			// A printer whose communication does not report roll status gets no prompt, and this
			// counts as declined.
			if (!(communication is IRollStatus))
			{
				return false;
			}

			if (_customConsumablesReadyDialogIsOpen)
			{
				_userInteractionService.CloseActiveWindow(false);
			}

			IRollStatus rollStatusInfo = communication as IRollStatus;

			DYMOMessageBoxResult messageBoxResult;

			// The view model is disposed once the box closes; only the result is kept.
			using (LabelDetectedViewModel vm = new LabelDetectedViewModel(rollStatusInfo.CurrentConsumable, communication))
			{
				if (oldLabelInfo != null)
				{
					vm.OldLabelWrapper = new FavoriteLabelInfoWrapper(oldLabelInfo);
				}

				// Browser builds use the detected-label button captions instead of the plain
				// yes/no pair.
				messageBoxResult = await _userInteractionService.ShowOKCancelBox(title, message, OperatingSystem.IsBrowser() ? DialogLoc.UseDetectedLabel : DialogLoc.Yes, OperatingSystem.IsBrowser() ? DialogLoc.IgnoreDetectedLabel : DialogLoc.No, vm, new DYMOSize(420, 300));
			}

			return messageBoxResult == DYMOMessageBoxResult.OK;

		}

		private async Task ShowUnknownLabelDialogInternal()
		{
			await _userInteractionService.ShowOKBox(DesktopLoc.UnknownLabelDetected, DesktopLoc.UnknownLabelDetectedMessage, DesktopLoc.Close, new UnknownLabelDetectedViewModel(), new DYMOSize(420, 255));
		}

		private async Task ShowCustomConsumablesLabelDialogInternal(IList<string> insertedSkus)
		{
			// An empty list, or one holding only blank entries, ends the flow without any dialog.
			if (!insertedSkus.Any() || insertedSkus.All(s => string.IsNullOrWhiteSpace(s)))
			{
				return;
			}

			// Empty entries are dropped and the rest are split at spaces before joining with
			// commas. Example: entries "A B", "" and "C" give A,B,C.
			string skuStrings = string.Join(",", insertedSkus.Where(x => !string.IsNullOrEmpty(x)).SelectMany(x => x.Split(" ")));

			DYMOMessageBoxResult userRequestToDownload = await CustomConsumablesDownloadStart(skuStrings);

			// The SKUs are registered as in progress before the answer is checked, so they are
			// recorded even when the user declines.
			_customConsumableService.AddCustomConsumablesInProgress(insertedSkus);

			if (userRequestToDownload != DYMOMessageBoxResult.OK)
			{
				return;
			}

			// The host is probed first; an unreachable host shows the connection error text
			// instead of the not-found text.
			var serverIsAvailable = await _pingService.SendPingAsync(_customConsumableService.ServiceHost, 100);

			if (!serverIsAvailable)
			{
				await CustomConsumablesDownloadNotFound(skuStrings, true);
				return;
			}

			var customConsumableFileNames = await _customConsumableService.LookupCloudForCustomConsumableFiles(insertedSkus);

			// An empty or all-blank lookup result is treated as nothing found.
			if (customConsumableFileNames.All(s => string.IsNullOrWhiteSpace(s)))
			{
				await CustomConsumablesDownloadNotFound(skuStrings, false);
				return;
			}

			await CustomConsumablesDownloadInProgress(skuStrings, customConsumableFileNames);

			await CustomConsumablesDownloadSuccess(skuStrings);
		}

		private async Task<DYMOMessageBoxResult> CustomConsumablesDownloadStart(string skuStrings)
		{
			return await _userInteractionService.ShowOKCancelBox(string.Format(DesktopLoc.CustomConsumablesDetected, skuStrings),
															string.Format(DesktopLoc.CustomConsumablesDownloadRequest, skuStrings) + Environment.NewLine + Environment.NewLine + DesktopLoc.ContactDymoCustomer + Environment.NewLine,
														   DesktopLoc.Yes, DesktopLoc.No,
														   new CustomConsumableDetectedViewModel(), new DYMOSize(420, 300));
		}

		private async Task CustomConsumablesDownloadInProgress(string insertedSku, IList<string> customConsumableFileNames, bool isSilent = false)
		{
			// The local async method below is called without being awaited. The download therefore
			// runs while the dialog is shown, and awaiting the dialog is what holds the flow until
			// the window closes.
			DownloadCustomConsumableViewModel vm = new DownloadCustomConsumableViewModel(string.Format(DesktopLoc.CustomConsumablesDownloading, insertedSku), customConsumableFileNames);

			//Needed for finalize closing window for android case (btn processing)
			async void actionBeforeWindowClose()
			{
				await vm.DownloadCustomConsumableItems();

				//Android process UI event in automatically and does close window button click. (It will cause crash)
				if (!Environment.OSVersion.VersionString.Contains("Windows"))
				{
					_userInteractionService.CloseWindowWithDataContext(vm, false);
				}
			}

			actionBeforeWindowClose();

			// In silent mode no dialog is shown, but the download has already started in the
			// background.
			if (!isSilent)
			{
				await _userInteractionService.ShowDialogWindow(vm, true, true);
			}
		}

		private async Task CustomConsumablesDownloadSuccess(string insertedSku)
		{
			_customConsumablesReadyDialogIsOpen = true;
			await _userInteractionService.ShowOKBox(DesktopLoc.DownloadComplete, string.Format(DesktopLoc.CustomConsumablesReady, insertedSku), DesktopLoc.Close, null, null);
			_customConsumablesReadyDialogIsOpen = false;
		}

		private async Task CustomConsumablesDownloadNotFound(string skuStrings, bool showErrorMessage)
		{
			await _userInteractionService.ShowOKBox(string.Format(DesktopLoc.CustomConsumablesDetected, skuStrings),
															showErrorMessage ? DesktopLoc.InternetConnectionError : string.Format(DesktopLoc.CustomConsumablesNotFound, skuStrings), DesktopLoc.Close,
														new CustomConsumableDetectedViewModel(), new DYMOSize(420, 255));
		}

		public static Task ShowCustomConsumablesLabelDialog(IList<string> insertedSkus)
		{
			return _instance.ShowCustomConsumablesLabelDialogInternal(insertedSkus);
		}

		public static List<string> GenerateSkusToDownload(IPrinter printer, string defaultSkuNumber)
		{
			return _instance.GenerateSkusToDownloadInternal(printer, defaultSkuNumber);
		}

		private List<string> GenerateSkusToDownloadInternal(IPrinter printer, string defaultSkuNumber)
		{
			List<string> skusToDownload = new List<string>();

			// Only a twin-roll communication yields per-side SKUs. Each side whose validity is
			// AuthenticLabelUnknown and whose SKU is not blank is added, giving zero, one or two
			// entries. Any other printer, or a null printer, gives a one-entry list with the
			// default SKU as passed, even if it is blank.
			if (printer?.PrinterCommunication is LabelWriter550TwinTurboPrinterCommunication printerCommunication)
			{
				if (printerCommunication.RollValidityLeft == ERollValidity.AuthenticLabelUnknown
					&& !string.IsNullOrWhiteSpace(printerCommunication.SkuNumberLeft))
				{
					skusToDownload.Add(printerCommunication.SkuNumberLeft);
				}
				if (printerCommunication.RollValidityRight == ERollValidity.AuthenticLabelUnknown
					&& !string.IsNullOrWhiteSpace(printerCommunication.SkuNumberRight))
				{
					skusToDownload.Add(printerCommunication.SkuNumberRight);
				}
			}
			else
			{
				skusToDownload.Add(defaultSkuNumber);
			}

			return skusToDownload;
		}
	}
}
