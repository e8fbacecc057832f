/*
 * Shows one title and value pair of network details in a collection view cell. Setting
 * NetworkDetailItem copies both strings into the text fields, which are styled as headline and
 * body once the nib loads.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using DYMO.DCDesktop.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
	[Register ("WifiNetworkDetailsCollectionViewItem")]
	public class WifiNetworkDetailsCollectionViewItem : NSCollectionViewItem
	{
		public const string ItemIdentifier = "wifiNetworkDetailsItem";

		NetworkDetailItem _networkDetailItem;
		public NetworkDetailItem NetworkDetailItem {
			get { return _networkDetailItem; }
			set { 
				_networkDetailItem = value;
				// Writes the outlets directly, so the cell's view must be loaded before this is
				// set.
				InitFromNetworkDetailItem();
			}
		}

		public WifiNetworkDetailsCollectionViewItem (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public WifiNetworkDetailsCollectionViewItem (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}


		public override void AwakeFromNib()
		{
			base.AwakeFromNib ();
			_titleTextField.SetLabelStyle (NSTextFieldExtension.EStyles.HeadLine);
			_valueTextField.SetLabelStyle (NSTextFieldExtension.EStyles.Body);
		}

		void InitFromNetworkDetailItem()
		{
			// A null item leaves both fields as they were.
			if(NetworkDetailItem != null) {
				_titleTextField.StringValue = NetworkDetailItem.Title;
				_valueTextField.StringValue = NetworkDetailItem.Value;
			}
		}

		[Outlet]
		NSView _mainView { get; set; }

		[Outlet]
		NSTextField _titleTextField { get; set; }

		[Outlet]
		NSTextField _valueTextField { get; set; }

		/// <summary>
		/// Disposes and clears each outlet that is still set, including the main view, which no
		/// other method here touches.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (_mainView != null) {
				_mainView.Dispose ();
				_mainView = null;
			}

			if (_titleTextField != null) {
				_titleTextField.Dispose ();
				_titleTextField = null;
			}

			if (_valueTextField != null) {
				_valueTextField.Dispose ();
				_valueTextField = null;
			}
		}
	}
}
