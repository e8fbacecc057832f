/*
 * Builds a menu item whose view comes from the PrinterStatusMenuItem nib and shows a localized
 * printer-status label. Clicks on that view arrive through the callback handed to
 * PrinterStatusMenuItemView; the callback closes the menu and runs PrinterStatusCommand.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.ViewModels.PrinterInfo;
using Foundation;
using System;
using System.Windows.Input;

namespace DYMO.DCDesktop.Mac.CustomControls.MenuItems
{
	[Register("PrinterStatusMenuItem")]
	public class PrinterStatusMenuItem : NSMenuItem
	{
		[Outlet]
		private NSTextField 	_printerStatusTextField { get; set; }

		public PrinterStatusMenuItem() : base("", "")
		{
			Initialize(new CGRect(new CGPoint(),new CGSize(200, 30)));
		}

		public PrinterStatusMenuItem(CGRect frame) : base("", "")
		{
			Initialize(frame);
		}

		private void Initialize(CGRect frame)
		{
			NSArray topLevelObjects;
			NSBundle.MainBundle.LoadNibNamed("PrinterStatusMenuItem", this, out topLevelObjects);
			// Flexible left and right margins let the view keep its width while the menu resizes
			// around it.
			View.AutoresizingMask = NSViewResizingMask.MinXMargin | NSViewResizingMask.MaxXMargin;
			(View as PrinterStatusMenuItemView).SetMenuItem(this, new Action(handleClick));
			SetStrings();
			SetStyles();
		}

		public ICommand PrinterStatusCommand { get; set; }

		private void SetStrings()
		{
			_printerStatusTextField.StringValue = PrinterSelectionLoc.PrinterStatus;
		}

		private void SetStyles()
		{
			_printerStatusTextField.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody);
			_printerStatusTextField.TextColor = UIColors.TextColor;
		}

		private void handleClick()
		{
			// Tracking is cancelled first so the menu closes before the command runs; a null menu
			// or command is skipped.
			Menu?.CancelTracking();
			PrinterStatusCommand?.Execute(null);
		}

		private void ReleaseDesignerOutlets()
		{
			if (_printerStatusTextField != null) {
				_printerStatusTextField.Dispose ();
				_printerStatusTextField = null;
			}
		}
	}
}
