/*
 * Drives a printer-status panel with two collapsible sections. One section sets the Bluetooth
 * discovery mode and the other handles cutter cleaning, and each holds radio buttons bound to the
 * view model. SetControlProperties localizes the titles, hooks both expanders to
 * ExpanderValueChanged, opens them and sizes the container. InitializeBindings ties each
 * expander's IsExpanded to its section's height constraint and visibility, and maps view-model
 * flags to radio-button states. It also routes the cutter buttons to commands and enables all five
 * buttons from CanConnectToPrinter. HeightContainerConstraint and Originalsize are never assigned
 * here, so the owner must set both before SetControlProperties runs.
 */
using AppKit;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Converters;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.Application.Mac.ViewControllers;
using DYMO.Application.Mac.MVVM.Binding;
using DYMO.Application.Mac.MVVM.Binding.Converters;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;
using System;
using System.Runtime.InteropServices;
using static DYMO.DCDesktop.Mac.Styles.NSTextFieldExtension;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    public partial class MLStatusController : BaseVMNoNewViewController<MLStatusViewModel>
    {
        #region fields

        /// <summary>
        /// Height of the Bluetooth section. It is the expanded value of that section's height
        /// constraint and also the amount taken off the container when the section collapses, so
        /// both places change together.
        /// </summary>
        private const float BTVIEWHEIGHT = 80.0f;

        /// <summary>
        /// Height of the cutter-cleaning section, used the same two ways as BTVIEWHEIGHT.
        /// </summary>
        private const float CCVIEWHEIGHT = 80.0f;

        #endregion fields

        #region properties

        /// <summary>
        /// Container height constraint rewritten by UpdateErrorsConstraints. It is dereferenced
        /// there without a null check.
        /// </summary>
        public NSLayoutConstraint HeightContainerConstraint { get; set; }

        /// <summary>
        /// Container height with both sections expanded. Each collapsed section subtracts its own
        /// constant from this value.
        /// </summary>
        public float Originalsize { get; set; }

        #endregion properties

        #region constructors

        // Called when created from unmanaged code
        public MLStatusController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public MLStatusController(NSCoder coder) : base(coder)
        {
            Initialize();
        }
        // Call to load from the XIB/NIB file
        public MLStatusController() : base("MLStatus", NSBundle.MainBundle)
        {
            Initialize();
        }
        // Shared initialization code
        void Initialize() { }

        #endregion constructors

        #region methods

        protected override void SetControlProperties()
        {
            _btDiscoveryExp.HeaderText = PrinterStatusLoc.BluetoothDisc;
            _btDiscoveryExp.HideSeparator = true;
            _btDiscoveryExp.ContentView = _btDiscoveryView;
            // Any toggle of this expander re-sizes the container. The cutter expander uses the
            // same handler.
            _btDiscoveryExp.OnValueChangeScroll += ExpanderValueChanged;
            _btDiscoveryExp.IsExpanded = true;

            _cutterCleaningExp.HeaderText = PrinterStatusLoc.CutterCleaning;
            _cutterCleaningExp.HideSeparator = true;
            _cutterCleaningExp.ContentView = _cutterCleaningView;
            _cutterCleaningExp.OnValueChangeScroll += ExpanderValueChanged;
            _cutterCleaningExp.IsExpanded = true;

            _alwaysDiscRadBtn.Title = PrinterStatusLoc.BTGeneral;

            _limitedDiscRadBtn.Title = PrinterStatusLoc.BTLimited;

            _noDiscRadBtn.Title = PrinterStatusLoc.BTOff;

            _hideCutterRadBtn.Title = PrinterStatusLoc.HideCutter;

            _exposeCutterRadBtn.Title = PrinterStatusLoc.ExposeCutter;

            _cutterMessageLabel.StringValue = PrinterStatusLoc.CutterMessage;

            // Both expanders were just set to expanded, so this writes Originalsize unchanged (300
            // stays 300).
            UpdateErrorsConstraints();
        }

        protected override void InitializeBindings()
        {
            // Existing bindings are cleared first, so a second call rebuilds the set instead of
            // stacking another copy on it.
            ClearBindings();

            // Converts IsExpanded to 0 or BTVIEWHEIGHT and re-reads it on OnValueChanged. This is
            // the same 80 that UpdateErrorsConstraints removes from the container.
            Bindings.Add(Binding<NFloat>
                .Create()
                .FromSource(_btDiscoveryExp, nameof(_btDiscoveryExp.IsExpanded))
                .ToDestination(_btDiscHeightConst, nameof(_btDiscHeightConst.Constant))
                .OnSourceEvent(_btDiscoveryExp, nameof(_btDiscoveryExp.OnValueChanged))
                .WithConverter(new BoolToNFloatConverter(0f, BTVIEWHEIGHT))
                .OneWay()
                .Bind());

            // The inverted flag hides the section view whenever its expander is collapsed.
            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(_btDiscoveryExp, nameof(_btDiscoveryExp.IsExpanded))
                .ToDestination(_btDiscoveryView, nameof(_btDiscoveryView.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay()
                .Bind());

            Bindings.Add(Binding<NFloat>
                .Create()
                .FromSource(_cutterCleaningExp, nameof(_cutterCleaningExp.IsExpanded))
                .ToDestination(_cutterCleanHeightConst, nameof(_cutterCleanHeightConst.Constant))
                .OnSourceEvent(_cutterCleaningExp, nameof(_cutterCleaningExp.OnValueChanged))
                .WithConverter(new BoolToNFloatConverter(0f, CCVIEWHEIGHT))
                .OneWay()
                .Bind());

            Bindings.Add(Binding<bool>
                .Create()
                .FromSource(_cutterCleaningExp, nameof(_cutterCleaningExp.IsExpanded))
                .ToDestination(_cutterCleaningView, nameof(_cutterCleaningView.Hidden))
                .WithConverter(new InverseBoolConverter())
                .OneWay()
                .Bind());

            // A single bool-to-cell-state converter is shared by the three Bluetooth buttons and
            // the expose-cutter button.
            IValueConverter<NSCellStateValue> converter = ValueConverterFactory<NSCellStateValue>.CreateValueConverter(typeof(NSCellStateValue), typeof(bool));
            // Each of the three Bluetooth mode flags drives the checked state of its own radio
            // button.
            Bindings.Add(Binding<NSCellStateValue>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsBTGeneral)
                .ToDestination(_alwaysDiscRadBtn, _alwaysRadioButton => _alwaysRadioButton.State)
                .WithConverter(converter)
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<NSCellStateValue>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsBTLimited)
                .ToDestination(_limitedDiscRadBtn, _limitedRadioButton => _limitedRadioButton.State)
                .WithConverter(converter)
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<NSCellStateValue>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsBTNotDiscoverable)
                .ToDestination(_noDiscRadBtn, _noDiscoverableRadioButton => _noDiscoverableRadioButton.State)
                .WithConverter(converter)
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<NSCellStateValue>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsCutterExposed)
                .ToDestination(_exposeCutterRadBtn, x => x.State)
                .WithConverter(converter)
                .OnMainThread()
                .Bind());

            // Both cutter buttons read the same IsCutterExposed flag, and this one goes through
            // the inverse converter. With the flag true, expose is on and hide is off. With the
            // flag false, the reverse holds.
            Bindings.Add(Binding<NSCellStateValue>
                .Create()
                .FromSource(ViewModel, _vm => _vm.IsCutterExposed)
                .ToDestination(_hideCutterRadBtn, x => x.State)
                .WithConverter(new BoolToNSCellValueInverseConverter())
                .OnMainThread()
                .Bind());

            // Pressing a cutter button only runs its command. The button states then follow
            // IsCutterExposed through the bindings above.
            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_hideCutterRadBtn)
                .Execute(ViewModel.HideCutterCommand)
                .Bind());

            Bindings.Add(CommandBinding.Create()
                .WhenButtonPressed(_exposeCutterRadBtn)
                .Execute(ViewModel.ExposeCutterCommand)
                .Bind());

            // This binding and the next four enable each of the five radio buttons only while
            // CanConnectToPrinter is true.
            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, _vm => _vm.CanConnectToPrinter)
                .ToDestination(_hideCutterRadBtn, x => x.Enabled)
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, _vm => _vm.CanConnectToPrinter)
                .ToDestination(_exposeCutterRadBtn, x => x.Enabled)
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, _vm => _vm.CanConnectToPrinter)
                .ToDestination(_alwaysDiscRadBtn, x => x.Enabled)
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, _vm => _vm.CanConnectToPrinter)
                .ToDestination(_limitedDiscRadBtn, x => x.Enabled)
                .OneWay()
                .OnMainThread()
                .Bind());

            Bindings.Add(Binding<bool>.Create()
                .FromSource(ViewModel, _vm => _vm.CanConnectToPrinter)
                .ToDestination(_noDiscRadBtn, x => x.Enabled)
                .OneWay()
                .OnMainThread()
                .Bind());
        }

        #endregion methods

        #region events

        /// <summary>
        /// Shared handler for both expanders. It recomputes the container height from their current
        /// states.
        /// </summary>
        void ExpanderValueChanged(object sender, EventArgs e)
        {
            UpdateErrorsConstraints();
        }

        #endregion events

        #region private methods

        /// <summary>
        /// Example with Originalsize 300: if Bluetooth is collapsed and cutter is expanded, the
        /// result is 220. If both are collapsed, it is 140.
        /// </summary>
        void UpdateErrorsConstraints()
        {
            float size = Originalsize;
            
            if (!_btDiscoveryExp.IsExpanded)
                size -= BTVIEWHEIGHT;
            
            if (!_cutterCleaningExp.IsExpanded)
                size -= CCVIEWHEIGHT;

            HeightContainerConstraint.Constant = size;
        }

        /// <summary>
        /// Copies CanConnectToPrinter onto the two cutter buttons directly, outside the bindings.
        /// The three Bluetooth buttons keep whatever the bindings last set.
        /// </summary>
        public void UpdateControlsAfterWindowResignsKey()
        {
            _exposeCutterRadBtn.Enabled = _hideCutterRadBtn.Enabled = ViewModel.CanConnectToPrinter;
        }
        #endregion private methods
    }

    /// <summary>
    /// Converter for the hide-cutter button. The get direction turns a bool into a cell state
    /// through ConvertBoolToStateInverse, and the set direction turns a state back into a bool
    /// through ConvertStateToBoolInverse.
    /// </summary>
    class BoolToNSCellValueInverseConverter : IValueConverter<NSCellStateValue>
    {
        #region properties

        public Func<object, NSCellStateValue> PropertyGetConverter
        {
            get { return MacCustomConverters.ConvertBoolToStateInverse; }
        }

        public Func<NSCellStateValue, object> PropertySetConverter
        {
            get { return MacCustomConverters.ConvertStateToBoolInverse; }
        }

        #endregion properties
    }
}
