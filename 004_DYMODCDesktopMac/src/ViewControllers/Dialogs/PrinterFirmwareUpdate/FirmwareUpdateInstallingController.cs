/*
 * Shows installation progress with a fixed header, an animated spinner, a progress bar and a
 * progress text. The view model drives the bar and the text through one-way bindings delivered on
 * the main thread. SetControlProperties sets the bar's 0 to 100 range, and the bound ProgressValue
 * is read on that scale. Nothing is sent back to the view model.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.Styles;
using DYMO.Application.Mac.ViewControllers;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Interactions;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    [Register("FirmwareUpdateInstallingController")]
    public class FirmwareUpdateInstallingController : BaseVMNoNewViewController<FirmwareUpdateInstallingViewModel>
    {
        public FirmwareUpdateInstallingController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public FirmwareUpdateInstallingController(NSCoder coder) : base(coder)
        {
        }

        public FirmwareUpdateInstallingController() : base("FirmwareUpdateInstalling", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = PrinterFirmwareUpdateLoc.Installing;

            _progressLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _progressLabel.Selectable = false;

            // Radius 7 sets the spinner's size. Animation starts right away and runs for the whole
            // time the view is shown, since nothing here stops it.
            _progressSpinner.Radius = 7;
            _progressSpinner.StartAnimation();
            _progressSpinner.ColorGradientArray = new NSColor[] { UIColors.TextColor, UIColors.UIMain };

            // The range is 0 to 100 and the bar is determinate, so the bound ProgressValue works
            // as a percentage: 50 sits at the midpoint and 100 fills the bar.
            _progressIndicator.MinValue = 0;
            _progressIndicator.MaxValue = 100;
            _progressIndicator.Indeterminate = false;
            _progressIndicator.Style = NSProgressIndicatorStyle.Bar;
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(Binding<string>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallingViewModel.ProgressValueText))
                .ToDestination(_progressLabel, nameof(_progressLabel.StringValue))
                .OneWay()
                .OnMainThread()
                .Bind());

            // A double binding copies ProgressValue straight into DoubleValue with no scaling.
            // Values outside 0 to 100 are not clamped here.
            Bindings.Add(Binding<double>.Create()
                .FromSource(ViewModel, nameof(FirmwareUpdateInstallingViewModel.ProgressValue))
                .ToDestination(_progressIndicator, nameof(_progressIndicator.DoubleValue))
                .OneWay()
                .OnMainThread()
                .Bind());
        }

        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private DymoProgressIndicator _progressIndicator { get; set; }

        [Outlet]
        private NSTextField _progressLabel { get; set; }

        [Outlet]
        private DYMOSpinner _progressSpinner { get; set; }

        /// <summary>
        /// Disposes and clears the header, label, spinner and progress bar outlets, skipping null
        /// ones.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose();
                _headerLabel = null;
            }

            if (_progressLabel != null)
            {
                _progressLabel.Dispose();
                _progressLabel = null;
            }

            if (_progressSpinner != null)
            {
                _progressSpinner.Dispose();
                _progressSpinner = null;
            }

            if (_progressIndicator != null)
            {
                _progressIndicator.Dispose();
                _progressIndicator = null;
            }
        }
    }
}
