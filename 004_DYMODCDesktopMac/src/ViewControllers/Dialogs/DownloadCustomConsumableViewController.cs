/*
 * Shows a custom consumable download in progress, with a header, a percentage label and a spinning
 * indicator. InitializeBindings styles the view and sets the header from the view model's
 * SkusHeader. It then clears any earlier bindings and binds the percentage label one way to
 * DownloadProgress. The spinner starts only once the view has appeared. Nothing here stops it.
 */
using System.Linq;
using AppKit;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.Converters;
using DYMO.DCDesktop.Mac.CustomControls;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    [Register("DownloadCustomConsumableViewController")]
    public partial class DownloadCustomConsumableViewController : BaseVMNoNewViewController<DownloadCustomConsumableViewModel>
    {
        #region Constructors

        // Called when created from unmanaged code
        public DownloadCustomConsumableViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        // Called when created directly from a XIB file
        [Export("initWithCoder:")]
        public DownloadCustomConsumableViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        // Call to load from the XIB/NIB file
        public DownloadCustomConsumableViewController() : base("DownloadCustomConsumable", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        private void Initialize()
        {
        }

        #endregion


        /// <summary>
        /// Only forwards to the base class and adds no behaviour.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            // Started here rather than at load so the animation runs only while the view is on
            // screen.
            _dymoSpinnerView.StartAnimation();
        }

        protected override void InitializeBindings()
        {
            InitializeStylesAndStrings();

            // Clearing first means a repeated call replaces the progress binding instead of adding
            // a second binding on the same label.
            ClearBindings();

            // The converter fills the "{0} %" pattern, so a DownloadProgress of 42 shows as "42
            // %". Because the binding is one way, the label follows the view model and never
            // writes back.
            Bindings.Add(Binding<string>.Create().FromSource(ViewModel, "DownloadProgress")
                .ToDestination(_downloadProgressLabel, "StringValue")
                .WithConverter(new IntToStringConverter("{0} %"))
                .OneWay().Bind());
        }

        private void InitializeStylesAndStrings()
        {
            // The view must be layer-backed before View.Layer can take a background colour.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = NSColor.White.CGColor;

            // The header is read once, not bound, so later changes to SkusHeader do not reach the
            // label.
            _downloadTextLabel.StringValue = ViewModel.SkusHeader;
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
        /// Each outlet is disposed and then set to null, so a later call skips it.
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
