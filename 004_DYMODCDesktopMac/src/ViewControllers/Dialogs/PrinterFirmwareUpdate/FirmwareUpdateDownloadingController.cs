/*
 * Shows download progress for a printer firmware update: a headline, an animated spinner, a
 * progress bar and a text readout of progress. SetControlProperties styles the static parts,
 * starts the spinner and sets up the bar as a 0–100 determinate bar. InitializeBindings then feeds
 * the view model's ProgressValue into the bar and its ProgressValueText into the label. The
 * spinner keeps running the whole time this view is shown, while the bar and the text move only
 * when the view model reports new values.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.PrinterFirmwareUpdate;
using DYMO.Application.Mac.Styles;
using NSProgressIndicator = AppKit.NSProgressIndicator;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterFirmwareUpdate
{
    [Register("FirmwareUpdateDownloadingController")]
    public class FirmwareUpdateDownloadingController:BaseVMNoNewViewController<FirmwareUpdateDownloadingViewModel>
    {
        public FirmwareUpdateDownloadingController (NativeHandle handle) : base (handle)
        {
        }

        [Export ("initWithCoder:")]
        public FirmwareUpdateDownloadingController (NSCoder coder) : base (coder)
        {
        }

        /// <summary>
        /// Loads the nib named FirmwareUpdateDownloading from the main bundle.
        /// </summary>
        public FirmwareUpdateDownloadingController():base("FirmwareUpdateDownloading", NSBundle.MainBundle)
        {
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Turns on layer backing for the root view once the base class has loaded it.
            View.WantsLayer = true;
        }

        protected override void SetControlProperties()
        {
            _headerLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallHeadLine);
            _headerLabel.Selectable = false;
            _headerLabel.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterFirmwareUpdateLoc.Downloading;

            _progressLabel.SetLabelStyle(NSTextFieldExtension.EStyles.SmallLabel);
            _progressLabel.Selectable = false;

            // Radius 7 sets the spinner size in points. Animation starts here, so the spinner
            // turns as soon as the controls are set up and does not wait for any progress report.
            _progressSpinner.Radius = 7;
            _progressSpinner.StartAnimation();
            // The spinner's gradient runs between these two theme colours, in this order.
            _progressSpinner.ColorGradientArray = new NSColor[]
                                                    {
                                                        UIColors.TextColor,
                                                        UIColors.UIMain,
                                                    };

            // A 0–100 range means ProgressValue is read as a percentage: 42.5 fills 42.5% of the
            // bar, and values outside the range are clamped by AppKit.
            _progressIndicator.MinValue = 0;
            _progressIndicator.MaxValue = 100;
            // Determinate mode is required for DoubleValue to move the bar; in indeterminate mode
            // the bound value would have no visible effect.
            _progressIndicator.Indeterminate = false;
            _progressIndicator.Style = NSProgressIndicatorStyle.Bar;
        }

        protected override void InitializeBindings()
        {
            // The text and the numeric value are bound separately, so the label shows whatever
            // string the view model formats and the two can differ.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel).For("ProgressValueText").ToDestination(_progressLabel).For("StringValue").OneWay().OnMainThread().Bind());
            // Uses Binding<double> because NSProgressIndicator.DoubleValue is a double; updates
            // are marshalled to the main thread for AppKit.
            Bindings.Add(Binding<double>.Create().FromSource(ViewModel).For("ProgressValue").ToDestination(_progressIndicator).For("DoubleValue").OneWay().OnMainThread().Bind());
        }

        #region Designer outlets
        [Outlet]
        private NSTextField _headerLabel { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DymoProgressIndicator _progressIndicator { get; set; }

          
        [Outlet]
        private NSTextField _progressLabel { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOSpinner _progressSpinner { get; set; }
        #endregion


        /// <summary>
        /// Disposes each connected outlet wrapper and nulls its property; the null checks let
        /// repeated calls pass without error.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_headerLabel != null)
            {
                _headerLabel.Dispose ();
                _headerLabel = null;
            }
            if (_progressIndicator != null)
            {
                _progressIndicator.Dispose ();
                _progressIndicator = null;
            }
            if (_progressLabel != null)
            {
                _progressLabel.Dispose ();
                _progressLabel = null;
            }
            if (_progressSpinner != null)
            {
                _progressSpinner.Dispose ();
                _progressSpinner = null;
            }
        }
    }
}
