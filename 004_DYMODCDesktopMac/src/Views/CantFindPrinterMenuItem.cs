/*
 * A menu item whose view comes from a nib, is linked back to this item and gets a localized "no
 * printer" label with small-body styling. All three constructors run Initialize, so the item is
 * set up the same way however it is created.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

using DYMO.DCDesktop.Mac.Styles;
using DYMO.DCDesktop.Resources.Localization;

namespace DYMO.DCDesktop.Mac.Views
{
	[Register("CantFindPrinterMenuItem")]
	public partial class CantFindPrinterMenuItem : NSMenuItem
	{
		public CantFindPrinterMenuItem ()
		{
			Initialize ();
		}

		public CantFindPrinterMenuItem (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export("initWithCoder:")]
		public CantFindPrinterMenuItem (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		void Initialize ()
		{
            NSArray menuItems;
            // Loading the nib with this item as owner fills the outlets, including View and
            // _cantFindTextField. SetStrings and SetStyles read those outlets, so they must run
            // after this call.
            NSBundle.MainBundle.LoadNibNamed ("CantFindPrinterMenuItem", this, out menuItems);
            View.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;
            (View as CantFindPrinterMenuItemView).SetMenuItem (this);
            SetStrings ();
            SetStyles ();
		}

        void SetStrings ()
        {
            _cantFindTextField.StringValue = PrinterSelectionLoc.NoPrinter;
        }

        void SetStyles ()
        {
            _cantFindTextField.SetLabelStyle (Styles.NSTextFieldExtension.EStyles.SmallBody);
            _cantFindTextField.TextColor = Application.Mac.Styles.UIColors.TextColor;
        }
    }
}
