#pragma warning disable 1591

namespace DYMO.DCDesktop.Mac.ViewControllers.NewLabelViewControllers
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute ("Xcode", "9.4.1.9F2000")]
	partial class TemplateSelectionViewController
	{
		[Foundation.Outlet]
		AppKit.NSBox _labelApplicationsBox { get; set; }

		[Foundation.Outlet]
		AppKit.NSCollectionView _labelApplicationsCollectionView { get; set; }

		[Foundation.Outlet]
		AppKit.NSTextField _selectedApplicationTextField { get; set; }

		[Foundation.Outlet]
		AppKit.NSCollectionView _templatesCollectionView { get; set; }

		[Foundation.Outlet]
		AppKit.NSTextField _templatesTitleTextField { get; set; }

		private void ReleaseDesignerOutlets ()
		{
			if (_templatesTitleTextField != null) {
				_templatesTitleTextField.Dispose ();
				_templatesTitleTextField = null;
			}

			if (_labelApplicationsBox != null) {
				_labelApplicationsBox.Dispose ();
				_labelApplicationsBox = null;
			}

			if (_labelApplicationsCollectionView != null) {
				_labelApplicationsCollectionView.Dispose ();
				_labelApplicationsCollectionView = null;
			}

			if (_selectedApplicationTextField != null) {
				_selectedApplicationTextField.Dispose ();
				_selectedApplicationTextField = null;
			}

			if (_templatesCollectionView != null) {
				_templatesCollectionView.Dispose ();
				_templatesCollectionView = null;
			}
		}
	}
}
#pragma warning restore 1591
