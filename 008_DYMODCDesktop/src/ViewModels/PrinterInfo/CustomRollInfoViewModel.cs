/*
 * Tells the UI whether the loaded roll is a custom consumable missing from the printer file. It
 * also shows the detected SKU and offers a command that opens the custom-consumables label dialog
 * for that SKU. Three sources feed it: the printer's connection change, the roll's status change,
 * and an application-wide consumable-in-printer event from the event service. Each handler only
 * raises notifications, and the properties recompute on read. Dispose detaches the two instance
 * handlers and returns the event ticket to unsubscribe.
 */
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.DCDesktop.Misc;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Helpers;
using DYMO.LabelAPI.Public.Interfaces;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    #nullable enable
    public class CustomRollInfoViewModel : BaseViewModel, IDisposable
    {
        #region Variables
        private readonly IPrinterInfo? _printerInfo = null;
        private readonly IRollStatus? _rollStatus = null;
        /// <summary>
        /// Ticket returned by Subscribe and required by Unsubscribe. Dispose clears it so a second
        /// call does not unsubscribe again.
        /// </summary>
        private object? _consumableInPrinterChangedTicket;
        private IDYMOEventService? _eventService;
        private DelegateCommand? _downloadLabelTemplateCommand;

        #endregion // Variables

        #region Constructors

        public CustomRollInfoViewModel(IPrinterInfo? printerInfo, IRollStatus? rollStatus)
        {
            _printerInfo = printerInfo;
            _rollStatus = rollStatus;

            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged += OnConnectedChanged;

            if (_rollStatus != null)
                _rollStatus.RollStatusChanged += OnRollStatusChanged;

            // The subscription is made even when both sources are null, so Dispose always has a
            // ticket to release.
            _consumableInPrinterChangedTicket = EventService.GetEvent<ConsumableInPrinterChangedEvent>().Subscribe(OnConsumableInPrinterChanged);
        }

        /// <summary>
        /// Resolved from the service locator on first use and then cached, so subscribe and
        /// unsubscribe go through the same service instance.
        /// </summary>
        private IDYMOEventService EventService => _eventService ??= DYMO.CrossPlatform.Common.ServiceLocator.ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value;
        #endregion // Constructors

        #region Properties

        /// <summary>
        /// True only when the printer is connected, the roll validity is NotInPrinterFile and a
        /// non-blank SKU was read. A null printer info counts as disconnected, and a null roll
        /// fails the validity test.
        /// </summary>
        public bool IsUnknownCustomConsumable => (_printerInfo?.IsConnected ?? false) && _rollStatus?.RollValidity == ERollValidity.NotInPrinterFile
            ? String.IsNullOrWhiteSpace(_rollStatus?.SkuNumber) == false
            : false;

        /// <summary>
        /// For example, SKU 123 gives "123 " followed by the localized Detected word. With no roll,
        /// the text is empty.
        /// </summary>
        public string DetectedSku => _rollStatus != null ? $"{_rollStatus.SkuNumber} {PrinterStatusLoc.Detected}" : String.Empty;

        public ICommand DownloadLabelTemplateCommand => _downloadLabelTemplateCommand ??= new DelegateCommand(OnDownloadLabelTemplate);
        async private void OnDownloadLabelTemplate()
        {
            // Requires a roll status with a SKU, since both are dereferenced without checks. The
            // single SKU is wrapped in a list because the dialog helper takes a list.
            await RollStatusDialogHelper.ShowCustomConsumablesLabelDialog(new List<string?> { _rollStatus!.SkuNumber! });
        }
        #endregion // Properties

        #region Private
        private void OnConnectedChanged(object? sender, bool e) => OnPropertyChanged(nameof(IsUnknownCustomConsumable));

        private void OnRollStatusChanged(object? sender, EventArgs e) => OnPropertyChanged(nameof(IsUnknownCustomConsumable));

        /// <summary>
        /// A consumable swap can change the SKU as well as the validity, so this handler notifies
        /// both properties, unlike the roll-status handler.
        /// </summary>
        private void OnConsumableInPrinterChanged(ConsumableInPrinterChangedArgs args)
        {
            OnPropertyChanged(nameof(DetectedSku));
            OnPropertyChanged(nameof(IsUnknownCustomConsumable));
        }
        #endregion // Private

        #region IDisposable

        public void Dispose()
        {
            if (_printerInfo != null)
                _printerInfo.IsConnectedChanged -= OnConnectedChanged;

            if (_rollStatus != null)
                _rollStatus.RollStatusChanged -= OnRollStatusChanged;

            if (_consumableInPrinterChangedTicket != null)
            {
                EventService.GetEvent<ConsumableInPrinterChangedEvent>().Unsubscribe(_consumableInPrinterChangedTicket);
                _consumableInPrinterChangedTicket = null;
            }

            GC.SuppressFinalize(this);
        }

        #endregion
    }
#nullable restore
}
