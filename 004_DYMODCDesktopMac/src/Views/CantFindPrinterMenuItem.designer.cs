using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.Views
{
	partial class CantFindPrinterMenuItem
	{
		[Outlet]
		AppKit.NSTextField _cantFindTextField { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (_cantFindTextField != null) {
				_cantFindTextField.Dispose ();
				_cantFindTextField = null;
			}
		}
	}
}
