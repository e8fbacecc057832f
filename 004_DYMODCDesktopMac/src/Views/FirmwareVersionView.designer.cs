using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.Views
{
	partial class FirmwareVersionView
	{
		[Outlet]
		AppKit.NSView _contentView { get; set; }

		[Outlet]
		AppKit.NSTextField _firmwareVersionLabel { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}

			if (_firmwareVersionLabel != null) {
				_firmwareVersionLabel.Dispose ();
				_firmwareVersionLabel = null;
			}
		}
	}
}
