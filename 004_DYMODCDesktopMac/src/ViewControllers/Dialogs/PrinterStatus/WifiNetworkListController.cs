/*
 * Lets the user pick a Wi-Fi network from a single-column collection view, or add a network or
 * cancel. SetControlProperties styles the header, registers the item nib, connects a selection
 * delegate and fills the list from the view model's WiFiNetworks. When the selection changes,
 * CollDelegate_SelectionChanged finds the first selected item and passes its network to
 * NetworkClickedCommand. It then asks the command manager to re-evaluate command states. The Add
 * and Cancel buttons run the view model's commands directly, through bindings.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.ViewControllers;
using DYMO.CrossPlatform.Common.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding.Implementation.Bindings;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Mac.Delegates;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs.PrinterStatus
{
    [Register("WifiNetworkListController")]
    
    public class WifiNetworkListController:BaseVMNoNewViewController<WiFiConfigurationViewModel>
    {
        private const string ViewName = "WifiNetworkList";

        
		public WifiNetworkListController (NativeHandle handle) : base (handle)
		{
			Initialize();
		}

		[Export ("initWithCoder:")]
		public WifiNetworkListController (NSCoder coder) : base (coder)
		{
			Initialize();
		}

		/// <summary>
		/// Loads the nib named WifiNetworkList from the main bundle.
		/// </summary>
		public WifiNetworkListController():base(ViewName, NSBundle.MainBundle)
		{
            Initialize();
		}

        private void Initialize()
        {}

        public override void AwakeFromNib ()
        {
            base.AwakeFromNib ();
			
            // Guards against the collection outlet not yet being connected; once connected, one
            // column plus an empty maximum size gives a full-width list with no item-size cap.
            if(_networkListCollectionView!=null)
            {
                _networkListCollectionView.MaxNumberOfColumns = 1;
                _networkListCollectionView.MaxItemSize = CGSize.Empty;
            }
        }

        protected override void SetControlProperties()
        {
            // The layer must exist before its background colour is set on the next line.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = DYMO.Application.Mac.Styles.UIColors.UIMain.CGColor;


            // The header's title style is given the main background colour and the text colour,
            // matching the view background set above.
            _headerTextField.SetLabelStyle(NSTextFieldExtension.EStyles.Title, DYMO.Application.Mac.Styles.UIColors.UIMain, DYMO.Application.Mac.Styles.UIColors.TextColor);
            _headerTextField.StringValue = DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc.SelectWirelessNetwork;

            // The identifier comes from the item class, so the data source can request items under
            // the same constant.
            _networkListCollectionView.RegisterNib(new NSNib(@"WifiNetworkCollectionViewItem", NSBundle.MainBundle), WifiNetworkCollectionViewItem.ItemIdentifier);
            var collDelegate =  new CollectionViewChangedDelegate();
            // Selection is handled in managed code by subscribing to the delegate's
            // SelectionChanged event; the collection view holds the delegate once it is assigned
            // below.
            collDelegate.SelectionChanged += CollDelegate_SelectionChanged;
            _networkListCollectionView.Delegate = collDelegate;
            // The data source gets the view model's WiFiNetworks collection as it is at setup
            // time.
            _networkListCollectionView.DataSource = new WifiNetworkDataSource(ViewModel.WiFiNetworks);

            _addNetworkButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
            _addNetworkButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc.AddNetwork;

            _cancelButton.Style = DYMO.DCDesktop.Mac.CustomControls.DYMOButton.EDYMOButtonStyle.Secondary;
            _cancelButton.Text = DYMO.DCDesktop.Resources.Localization.PrinterStatusLoc.Cancel;
            
        }

        protected override void InitializeBindings()
        {
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_cancelButton).Execute(ViewModel.CancelCommand).Bind());
            Bindings.Add(CommandBinding.Create().WhenButtonPressed(_addNetworkButton).Execute(ViewModel.AddNetworkCommand).Bind());
        }

        
        /// <summary>
        /// Runs on every selection change, including when the selection is cleared; with nothing
        /// selected, no network command runs but button states are still refreshed.
        /// </summary>
        void CollDelegate_SelectionChanged (object sender, EventArgs e)
        {
			// SelectionIndexPaths is a set, so when several items are selected, "first" is
			// whichever path the set gives first.
			var selected = _networkListCollectionView.SelectionIndexPaths;

            if(selected.Count>0)
            {	
				var first = selected.First () as NSIndexPath;
				// Only the index path's Item number is used and its section is ignored. For
				// example, a path of section 0, item 2 fetches the item at index 2.
				var item = _networkListCollectionView.GetItem (first.Item) as WifiNetworkCollectionViewItem;
                
                // The cast gives null when the item is not the expected item type or is not
                // available, and in that case the click command is skipped.
                if(item!=null)
                    ViewModel.NetworkClickedCommand.Execute(item.WiFiNetwork);

            }
                   
            // Update button state:
            DYMOCommandManager.Instance.InvalidateRequerySuggested ();
            
        }

        #region Designer outlets
        
        /// <summary>
        /// Button that runs the view model's AddNetworkCommand through its binding.
        /// </summary>
        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _addNetworkButton { get; set; }

        [Outlet]
        private DYMO.DCDesktop.Mac.CustomControls.DYMOButton _cancelButton { get; set; }

        [Outlet]
        private NSTextField _headerTextField { get; set; }

        /// <summary>
        /// Single-column list of networks whose selection drives NetworkClickedCommand.
        /// </summary>
        [Outlet]
        private NSCollectionView _networkListCollectionView { get; set; }
        
        #endregion


        /// <summary>
        /// Disposes and nulls each connected outlet; null checks make a repeat call do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (_addNetworkButton != null)
            {
                _addNetworkButton.Dispose ();
                _addNetworkButton = null;
            }
            if (_cancelButton != null)
            {
                _cancelButton.Dispose ();
                _cancelButton = null;
            }
            if (_headerTextField != null)
            {
                _headerTextField.Dispose ();
                _headerTextField = null;
            }
            if (_networkListCollectionView != null)
            {
                _networkListCollectionView.Dispose ();
                _networkListCollectionView = null;
            }
        }

    }
}
