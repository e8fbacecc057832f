using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.Views
{
	partial class FirmwareUpdateView
	{
		[Outlet]
		AppKit.NSView _contentView { get; set; }

		[Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMOButton _firmwareProblemButton { get; set; }

		[Outlet]
		DYMO.DCDesktop.Mac.CustomControls.DYMOButton _firmwareUpdateButton { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}

			if (_firmwareUpdateButton != null) {
				_firmwareUpdateButton.Dispose ();
				_firmwareUpdateButton = null;
			}

			if (_firmwareProblemButton != null) {
				_firmwareProblemButton.Dispose ();
				_firmwareProblemButton = null;
			}
		}
	}
}
