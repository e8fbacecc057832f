/*
 * Shows an update download in progress, with a fixed localized caption, a percentage label and a
 * spinner. The window's title bar is removed before the view appears. The spinner starts after the
 * view appears. InitializeBindings styles the view, clears old bindings and binds the percentage
 * label one way to the view model's DownloadProgress. The code matches the custom consumable
 * download dialog except for the caption source and the title bar step.
 */
using AppKit;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;
using ExtensionMethods = DYMO.Application.Mac.Helpers.ExtensionMethods;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register("DownloadUpdateViewController")]
    public partial class DownloadUpdateViewController : BaseVMNoNewViewController<DownloadUpdateViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public DownloadUpdateViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public DownloadUpdateViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public DownloadUpdateViewController() : base("DownloadUpdate", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        private void Initialize()
        {
        }

        #endregion

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            // View.Window stays null until the view is placed in a window, so the title bar is
            // removed here, just before the view is shown.
            ExtensionMethods.RemoveTitlebar(View.Window);
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Starts the animation only once the view is visible, and nothing in this controller
            // stops it.
            _dymoSpinnerView.StartAnimation();
        }

        protected override void InitializeBindings()
        {
            InitializeStylesAndStrings();

            // Clearing before adding keeps a repeated InitializeBindings from stacking two
            // bindings on the progress label.
            ClearBindings();

            // The "{0} %" pattern formats the integer, so a DownloadProgress of 7 shows as "7 %".
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, "DownloadProgress")
                .ToDestination(_downloadProgressLabel, "StringValue")
                .WithConverter(new IntToStringConverter("{0} %"))
                .OneWay().Bind());
        }

        private void InitializeStylesAndStrings()
        {
            View.WantsLayer = true;
            // WantsLayer makes the view layer-backed, which has to happen before the white
            // background can be set on its layer.
            View.Layer.BackgroundColor = NSColor.White.CGColor;

            // The caption is a fixed localized string, unlike the custom consumable dialog, which
            // takes its header from the view model.
            _downloadTextLabel.StringValue = UpdateLoc.Downloading;
            _downloadTextLabel.SetLabelStyle(NSTextFieldExtension.EStyles.Title);
            _downloadProgressLabel.SetLabelStyle(NSTextFieldExtension.EStyles.HeadLine);
        }

        [Outlet]
        NSTextField _downloadProgressLabel { get; set; }

        [Outlet]
        NSTextField _downloadTextLabel { get; set; }

        [Outlet]
        DYMOSpinner _dymoSpinnerView { get; set; }

        /// <summary>
        /// Disposes each outlet and sets it to null, so the null checks make a repeated call a
        /// no-op.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (_downloadProgressLabel != null)
            {
                _downloadProgressLabel.Dispose();
                _downloadProgressLabel = null;
            }

            if (_downloadTextLabel != null)
            {
                _downloadTextLabel.Dispose();
                _downloadTextLabel = null;
            }

            if (_dymoSpinnerView != null)
            {
                _dymoSpinnerView.Dispose();
                _dymoSpinnerView = null;
            }
        }
    }
}
