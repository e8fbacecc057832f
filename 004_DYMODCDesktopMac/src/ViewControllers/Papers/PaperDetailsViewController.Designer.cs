#pragma warning disable 1591

namespace DYMO.DCDesktop.Mac.ViewControllers.Papers
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xcode", "9.4.1.9F2000")]
	partial class PaperDetailsViewController
	{
		[Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.MenuItems.DetailsPaperView _detailsView { get; set; }

		[Foundation.Outlet]
		AppKit.NSMenuItem _menuItem { get; set; }

		[Foundation.Outlet]
		DYMO.DCDesktop.Mac.CustomControls.PaperSelectionButton _paperSelectionButton { get; set; }

		private void ReleaseDesignerOutlets ()
		{
			if (_detailsView != null) {
				_detailsView.Dispose ();
				_detailsView = null;
			}

			if (_paperSelectionButton != null) {
				_paperSelectionButton.Dispose ();
				_paperSelectionButton = null;
			}

			if (_menuItem != null) {
				_menuItem.Dispose ();
				_menuItem = null;
			}
		}
	}
}
#pragma warning restore 1591
