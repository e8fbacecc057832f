using AppKit;
using DYMO.DCDesktop.Mac.CustomControls;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
	partial class PdfPageSelectionViewController
	{
		[Outlet]
		private DYMOButton _cancelButton { get; set; }

		[Outlet]
		private NSButton _closeButton { get; set; }

		[Outlet]
		private NSView _mainView { get; set; }

		[Outlet]
		private DYMOButton _selectButton { get; set; }

		[Outlet]
		private NSTextField _selectPageTextField { get; set; }

		[Outlet]
		private NSCollectionView _thumbnailCollectionView { get; set; }

		[Outlet]
		private NSView _titleView { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (_cancelButton != null)
			{
				_cancelButton.Dispose();
				_cancelButton = null;
			}

			if (_closeButton != null)
			{
				_closeButton.Dispose();
				_closeButton = null;
			}

			if (_mainView != null)
			{
				_mainView.Dispose();
				_mainView = null;
			}

			if (_selectButton != null)
			{
				_selectButton.Dispose();
				_selectButton = null;
			}

			if (_selectPageTextField != null)
			{
				_selectPageTextField.Dispose();
				_selectPageTextField = null;
			}

			if (_titleView != null)
			{
				_titleView.Dispose();
				_titleView = null;
			}

			if (_thumbnailCollectionView != null)
			{
				_thumbnailCollectionView.Dispose();
				_thumbnailCollectionView = null;
			}
		}
	}
}
