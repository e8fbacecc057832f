/*
 * Works out what a roll-status panel shows for one roll: which of the labels-remaining,
 * not-in-printer and switch-label parts are hidden, whether labels are low, and the
 * remaining-count text. All roll data comes from the root view model passed in. Update recomputes
 * everything when the root raises its roll-status or connection events, and whenever the host sets
 * the label wrapper or either display switch. Dispose detaches both handlers from the root.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Input;
using DYMO.CrossPlatform.Common.Enums;
using DYMO.CrossPlatform.Common.MVVM;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Extensions;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Interfaces;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.DCDesktop.ViewModels.PrinterInfo
{
    public class RollStatusViewModel : BaseViewModel, IDisposable
    {
        #region Private Fields

        private object _labelInfoWrapper;
        private bool _showNotInPrinterMessage;
        private bool _showSwitchLabelButton;
        private bool _hideLabelsRemaining;
        private bool _hideNotInPrinter;
        private bool _hideSwitchLabel;
        private ICommand _switchLabelCommand;

        private readonly RollStatusRootViewModel _rootVM;

        private void Log(string func)
        {
            string side = RootVM is RollStatusLeftViewModel ? "Left" : RootVM is RollStatusRightViewModel ? "Right" : "Normal";
            string name = (RootVM.PrinterInfo as BaseLegacyPrinterCommunication)?.PrinterName;

            Console.WriteLine($"RollStatusViewModel({RootVM.GetHashCode()} - {GetHashCode()})[{side}][{name}]::{func}");
        }

        #endregion

        #region CTOR

        public RollStatusViewModel(RollStatusRootViewModel rootVM)
        {
            _rootVM = rootVM;
            // Both events go to one handler because a roll change and a connection change can each
            // alter every derived flag. The Update call below fills the flags before any event
            // arrives.
            RootVM.RollStatusChanged += OnRollStatusChanged;
            RootVM.ConnectedChanged += OnRollStatusChanged;
            Update();
        }

        #endregion

        #region Properties

        public RollStatusRootViewModel RootVM
        {
            get { return _rootVM; }
        }

        public bool IsSupported
        {
            get { return RootVM.IsSupported; }
        }

        public bool IsConnected
        {
            get { return RootVM.IsConnected; }
        }

        public bool IsRollValid
        {
            get { return RootVM.IsRollValid; }
        }

        public ILabelInfo<IPaperInfo> CurrentConsumable
        {
            get { return RootVM.CurrentConsumable; }
        }

        public object LabelInfoWrapper
        {
            get { return _labelInfoWrapper; }
            // This setter and the next two store the value and rerun Update instead of raising
            // their own notice, so the Hide flags and the count follow each change made by the
            // host.
            set
            {
                _labelInfoWrapper = value;
                Update();
            }
        }

        public bool ShowNotInPrinterMessage
        {
            get { return _showNotInPrinterMessage; }
            set
            {
                _showNotInPrinterMessage = value;
                Update();
            }
        }

        public bool ShowSwitchLabelButton
        {
            get { return _showSwitchLabelButton; }
            set
            {
                _showSwitchLabelButton = value;
                Update();
            }
        }

        public bool HideLabelsRemaining
        {
            get { return _hideLabelsRemaining; }
            set { SetField(ref _hideLabelsRemaining, value); }
        }

        public bool HideNotInPrinter
        {
            get { return _hideNotInPrinter; }
            set { SetField(ref _hideNotInPrinter, value); }
        }

        public bool HideSwitchLabel
        {
            get { return _hideSwitchLabel; }
            set { SetField(ref _hideSwitchLabel, value); }
        }

        public int LabelsRemaining
        {
            get { return RootVM.LabelsRemaining; }
        }

        private string _labelsRemainingCount = String.Empty;
        public string LabelsRemainingCount
        {
            get { return _labelsRemainingCount; }
            set { SetField(ref _labelsRemainingCount, value); }
        }

        public string SkuNumber
        {
            get { return RootVM.SkuNumber; }
        }

        private bool _isLarge;
        public bool IsLarge
        {
            get { return _isLarge; }
            set { SetField(ref _isLarge, value); }
        }

        private bool _isLowLabels;
        public bool IsLowLabels
        {
            get { return _isLowLabels; }
            set { SetField(ref _isLowLabels, value); }
        }

        public ERollValidity RollValidity
        {
            get { return RootVM.RollValidity; }
        }

        public ICommand SwitchLabelCommand
        {
            get { return _switchLabelCommand; }
            set { SetField(ref _switchLabelCommand, value); }
        }

        #endregion

        #region EventHandlers

        private void OnRollStatusChanged(object sender, EventArgs e)
        {
            Update();
        }

        #endregion

        #region Private Methods

        private void Update()
        {
            // An unsupported printer hides all three parts and returns before the count logic, so
            // IsLowLabels and LabelsRemainingCount keep their previous values.
            if (!IsSupported)
            {
                HideLabelsRemaining = true;
                HideNotInPrinter = true;
                HideSwitchLabel = true;
                return;
            }

            // The roll in the printer matches the label being shown, so only the count matters,
            // and it is hidden while disconnected.
            if (IsRollValid && CurrentConsumable != null && IsSKUInWrapper(CurrentConsumable.SKU))
            {
                HideLabelsRemaining = !IsConnected;
                HideNotInPrinter = true;
                HideSwitchLabel = true;
            }
            else
            {
                // For a mismatched or unknown roll, the count is hidden whenever the
                // not-in-printer message is wanted. The message and the switch button appear only
                // while connected and only when the host turned them on, and the button also needs
                // a valid roll with a known consumable. For example, ShowNotInPrinterMessage true
                // while connected gives HideLabelsRemaining true and HideNotInPrinter false.
                HideLabelsRemaining = ShowNotInPrinterMessage || !IsConnected;
                HideNotInPrinter = ShowNotInPrinterMessage ? !IsConnected : true;
                HideSwitchLabel = ShowSwitchLabelButton && IsRollValid && CurrentConsumable != null ? !IsConnected : true;
            }

            // Low means a valid roll with fewer than 20 labels: 19 is low, 20 is not.
            IsLowLabels = IsRollValid && LabelsRemaining < 20;

            // For this SKU the remaining amount is shown as a length, and the low text is never
            // used. The preference service is resolved on every Update. The metric setting prints
            // the raw value with cm. The English setting multiplies by 0.393701 and truncates, so
            // 50 gives (int)19.685 = 19 followed by an inch mark.
            if (CurrentConsumable?.SKU == "30270")
            {
                IDesktopPreferenceService desktopPreferences = ServiceLocator.Instance.CreateServiceFromInterface<IDesktopPreferenceService>().Value;
                var currentMeasurementType = desktopPreferences.CurrentMeasurementType;

                if (currentMeasurementType == EMeasurementType.English)
                {
                    LabelsRemainingCount = $"{(int)(LabelsRemaining * 0.393701)}\"";
                }
                else
                {
                    LabelsRemainingCount = $"{LabelsRemaining}cm";
                }
            }
            else
            {
                // Every other roll shows the localized low text when IsLowLabels is set, and the
                // plain number otherwise.
                LabelsRemainingCount = IsLowLabels ? PaperSelectionLoc.Low : LabelsRemaining.ToString();
            }
        }
        /// <summary>
        /// Return true if informed SKU is the same as entered in LabelInfoWrapper object
        /// </summary>
        /// <param name="sku">input SKU</param>
        /// <returns>return true if SKU is the same as in stored object</returns>
        private bool IsSKUInWrapper(string sku)
        {
            // The wrapper is tested against three shapes in order: a favorite wrapper compares its
            // LabelInfo, a multiple wrapper its DisplayedLabelInfo, and a bare label info itself.
            // Null or any other object returns false.
            var favoriteLabelInfoWrapper = LabelInfoWrapper as FavoriteLabelInfoWrapper;
            if (favoriteLabelInfoWrapper != null)
            {
                return favoriteLabelInfoWrapper.LabelInfo.SKU == sku;
            }

            var multipleLabelInfoWrapper = LabelInfoWrapper as MultipleLabelInfoWrapper;
            if (multipleLabelInfoWrapper != null)
            {
                return multipleLabelInfoWrapper.DisplayedLabelInfo.SKU == sku;
            }

            var labelInfo = LabelInfoWrapper as ILabelInfo<IPaperInfo>;
            return labelInfo != null && labelInfo.SKU == sku;
        }


        public virtual void Dispose()
        {
            // Removing both handlers stops the root from holding a reference to this view model
            // and calling Update on it after disposal.
            RootVM.RollStatusChanged -= OnRollStatusChanged;
            RootVM.ConnectedChanged -= OnRollStatusChanged;
        }

        #endregion
    }
}
