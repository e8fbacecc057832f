/*
 * Shows one available Wi-Fi network as a collection view cell. Setting WiFiNetwork fills in the
 * SSID, shows or collapses the current-network image and picks one of three signal strength
 * images.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
	[Register ("WifiNetworkCollectionViewItem")]
	public class WifiNetworkCollectionViewItem : NSCollectionViewItem
	{
		public const string ItemIdentifier = "wifiNetworkItem";

		private AvailableWiFiNetwork _network;
		public AvailableWiFiNetwork WiFiNetwork {
			get { return _network; }
			set { 
				_network = value;
				// Outlets are written immediately, so the view must be loaded before this is set.
				InitFromAvailableWiFiNetwork();
			}
		}

		public WifiNetworkCollectionViewItem (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public WifiNetworkCollectionViewItem (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

		public WifiNetworkCollectionViewItem () : base("WifiNetworkCollectionViewItem", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}


		public override void AwakeFromNib()
		{
			base.AwakeFromNib ();
			_ssidTextField.SetLabelStyle (NSTextFieldExtension.EStyles.ListItemStyle);
			// Gives the main view a backing layer.
			_mainView.WantsLayer = true;
		}

		void InitFromAvailableWiFiNetwork()
		{
			// A null network leaves the previous contents in place.
			if(WiFiNetwork != null) {
				_ssidTextField.StringValue = WiFiNetwork.Ssid;

				if(WiFiNetwork.IsCurrent)
				{
					_isCurrentImage.Hidden = false;
					// Width 25 and margin 10 make room for the image. Zeroing both in the else
					// branch removes that space from the layout, so hiding the image leaves no
					// gap.
					_isCurrentImageWidth.Constant = 25;
					_isCurrentImageRightMargin.Constant = 10;
				}
				else
				{
					_isCurrentImage.Hidden = true;
					_isCurrentImageWidth.Constant = 0;
					_isCurrentImageRightMargin.Constant = 0;
				}
				// The image is looked up by name among the app's resources.
				_signalLevelImage.Image = NSImage.ImageNamed(GetSignalStrengthImageName(WiFiNetwork.SignalStrength));
			}
		}

		/// <summary>
		/// Maps a byte strength from 0 to 255 into three bands: 0–30 is low, 31–70 partial, 71 and
		/// above full. For example, 30 gives wifi-low, 50 gives wifi-partial and 71 gives
		/// wifi-full.
		/// </summary>
		private string GetSignalStrengthImageName(byte strength)
		{
			if(strength <= 30)
				return "wifi-low";

			if(strength > 70)
				return "wifi-full";

			return "wifi-partial";
		}

		[Outlet]
		NSImageView _isCurrentImage { get; set; }

		[Outlet]
		NSLayoutConstraint _isCurrentImageRightMargin { get; set; }

		[Outlet]
		NSLayoutConstraint _isCurrentImageWidth { get; set; }

		[Outlet]
		NSView _mainView { get; set; }

		[Outlet]
		NSImageView _signalLevelImage { get; set; }

		[Outlet]
		NSTextField _ssidTextField { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_mainView != null) {
				_mainView.Dispose ();
				_mainView = null;
			}

			if (_isCurrentImage != null) {
				_isCurrentImage.Dispose ();
				_isCurrentImage = null;
			}

			if (_ssidTextField != null) {
				_ssidTextField.Dispose ();
				_ssidTextField = null;
			}

			if (_signalLevelImage != null) {
				_signalLevelImage.Dispose ();
				_signalLevelImage = null;
			}

			if (_isCurrentImageWidth != null) {
				_isCurrentImageWidth.Dispose ();
				_isCurrentImageWidth = null;
			}

			if (_isCurrentImageRightMargin != null) {
				_isCurrentImageRightMargin.Dispose ();
				_isCurrentImageRightMargin = null;
			}
		}
	}
}
