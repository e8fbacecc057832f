/*
 * Shows one discovered network printer as a collection view cell. Setting Printer writes its
 * display name into the text field. Selection paints the main view's layer with the detail color
 * when selected, or the main color otherwise.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using DYMO.LabelAPI.Helpers;
using CoreGraphics;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControllers
{
	[Register ("NetworkPrinterCollectionViewItem")]
	public class NetworkPrinterCollectionViewItem : NSCollectionViewItem
	{
		private DiscoveredNetworkPrinter _printer;
		public DiscoveredNetworkPrinter Printer {
			get { return _printer; }
			set {
				_printer = value;
				// Writes the outlet at once, so the view must be loaded and the printer non-null
				// when this is set.
				_textField.StringValue = _printer.DisplayName;
			}
		}

		public override bool Selected {
			get { return base.Selected; }
			set{
				base.Selected = value;

				// The layer exists because AwakeFromNib sets WantsLayer, so selection must not
				// change before the nib has loaded.
				_mainView.Layer.BackgroundColor = value ? UIColors.UIDetailColor.CGColor : UIColors.UIMain.CGColor;
			}
		}

		public NetworkPrinterCollectionViewItem (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public NetworkPrinterCollectionViewItem (NSCoder coder) : base(coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
		}


		public override void AwakeFromNib()
		{
			base.AwakeFromNib ();
			_textField.SetLabelStyle (NSTextFieldExtension.EStyles.Body);
			_mainView.WantsLayer = true;
		}

		[Outlet]
		NSView _mainView { get; set; }

		[Outlet]
		NSTextField _textField { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_textField != null) {
				_textField.Dispose ();
				_textField = null;
			}

			if (_mainView != null) {
				_mainView.Dispose ();
				_mainView = null;
			}
		}
	}
}
