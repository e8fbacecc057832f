#pragma warning disable CS1591
using Foundation;

namespace DYMO.DCDesktop.Mac.Views
{
	partial class PrinterSelectionButton
	{
		[Outlet]
		AppKit.NSImageView _batteryImageview { get; set; }

		[Outlet]
		AppKit.NSTextField _batteryLevelLabel { get; set; }

		[Outlet]
		AppKit.NSImageView _chevronImageView { get; set; }

		[Outlet]
		AppKit.NSView _contentView { get; set; }

		[Outlet]
		AppKit.NSTextField _dYMOLabelsDetectedString { get; set; }

		[Outlet]
		AppKit.NSTextField _dYMOLabelsDetectedString2 { get; set; }

		[Outlet]
		AppKit.NSImageView _errorsImageView { get; set; }

		[Outlet]
		DYMO.DCDesktop.Mac.Views.FirmwareUpdateView _firmwareUpdateView { get; set; }

		[Outlet]
		AppKit.NSStackView _labelsDetectedView { get; set; }

		[Outlet]
		AppKit.NSImageView _printerImageView { get; set; }

		[Outlet]
		AppKit.NSTextField _printerNameTextField { get; set; }

		[Outlet]
		AppKit.NSImageView _printerStatusImageView { get; set; }

		[Outlet]
		AppKit.NSTextField _printerStatusTextField { get; set; }

		[Outlet]
		AppKit.NSBox _verticalLineBox { get; set; }
		
		void ReleaseDesignerOutlets ()
		{
			if (_batteryImageview != null) {
				_batteryImageview.Dispose ();
				_batteryImageview = null;
			}

			if (_batteryLevelLabel != null) {
				_batteryLevelLabel.Dispose ();
				_batteryLevelLabel = null;
			}

			if (_chevronImageView != null) {
				_chevronImageView.Dispose ();
				_chevronImageView = null;
			}

			if (_contentView != null) {
				_contentView.Dispose ();
				_contentView = null;
			}

			if (_dYMOLabelsDetectedString != null) {
				_dYMOLabelsDetectedString.Dispose ();
				_dYMOLabelsDetectedString = null;
			}

			if (_dYMOLabelsDetectedString2 != null) {
				_dYMOLabelsDetectedString2.Dispose ();
				_dYMOLabelsDetectedString2 = null;
			}

			if (_errorsImageView != null) {
				_errorsImageView.Dispose ();
				_errorsImageView = null;
			}

			if (_labelsDetectedView != null) {
				_labelsDetectedView.Dispose ();
				_labelsDetectedView = null;
			}

			if (_printerImageView != null) {
				_printerImageView.Dispose ();
				_printerImageView = null;
			}

			if (_printerNameTextField != null) {
				_printerNameTextField.Dispose ();
				_printerNameTextField = null;
			}

			if (_printerStatusImageView != null) {
				_printerStatusImageView.Dispose ();
				_printerStatusImageView = null;
			}

			if (_printerStatusTextField != null) {
				_printerStatusTextField.Dispose ();
				_printerStatusTextField = null;
			}

			if (_verticalLineBox != null) {
				_verticalLineBox.Dispose ();
				_verticalLineBox = null;
			}

			if (_firmwareUpdateView != null) {
				_firmwareUpdateView.Dispose ();
				_firmwareUpdateView = null;
			}
		}
	}
}
#pragma warning restore CS1591
