/*
 * Shows the details of one Wi-Fi network as a single-column collection view, with a Back button.
 * AwakeFromNib sets the collection layout limits, and SetControlProperties paints the background,
 * registers the item nib and attaches a data source built from the view model's NetworkDetails.
 * Back runs the view model's BackCommand. The data source gets the collection as it is at setup
 * time; how later changes show up depends on that data source.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("WifiNetworkDetailsController")]
    public class WifiNetworkDetailsController:BaseVMNoNewViewController<WiFiConfigurationViewModel>
    {
        private const string ViewName = "WifiNetworkDetails";

        public WifiNetworkDetailsController (NativeHandle handle) : base (handle)
        {
            // Initialize is empty, so this call and the same call in the other constructors do no
            // extra work.
            Initialize();
        }

        [Export ("initWithCoder:")]
        public WifiNetworkDetailsController (NSCoder coder) : base (coder)
        {
            Initialize();
        }

        public WifiNetworkDetailsController ():base(ViewName, NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {}

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
			
            // The null check skips the layout setup if the collection outlet has not been
            // connected when the nib wakes.
            if(_detailsCollectionView!=null)
            {
                _detailsCollectionView.MaxNumberOfColumns = 1;
                // One column makes the grid a vertical list; an empty maximum item size means
                // AppKit puts no upper limit on item size.
                _detailsCollectionView.MaxItemSize = CGSize.Empty;
            }
        }

        protected override void SetControlProperties()
        {
            // The view must be layer-backed before View.Layer is read on the next line; without
            // this step Layer can be null and setting its colour would throw.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = DYMO.Application.Mac.Styles.UIColors.UIMain.CGColor;

            // Items requested under the identifier wifiNetworkDetailsItem are created from the
            // WifiNetworkDetailsCollectionViewItem nib. The register must happen before the data
            // source below asks for items.
            _detailsCollectionView.RegisterNib(new NSNib(@"WifiNetworkDetailsCollectionViewItem", NSBundle.MainBundle),"wifiNetworkDetailsItem");
            _detailsCollectionView.DataSource = new WifiNetworkDetailsDataSource(ViewModel.NetworkDetails);

            _backButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
            _backButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc.Back;
            
        }

        protected override void InitializeBindings()
        {
            // Back is the only command here; it runs the view model's BackCommand.
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_backButton).Execute(ViewModel.BackCommand).Bind());
        }

        #region Designer outlets
        
        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _backButton { get; set; }

        [Outlet]
        private NSCollectionView _detailsCollectionView { get; set; }
        #endregion


        /// <summary>
        /// Disposes and nulls both outlets; null checks allow repeated calls.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_backButton != null)
            {
                _backButton.Dispose ();
                _backButton = null;
            }
            if (_detailsCollectionView != null)
            {
                _detailsCollectionView.Dispose ();
                _detailsCollectionView = null;
            }
        }

    }
}
