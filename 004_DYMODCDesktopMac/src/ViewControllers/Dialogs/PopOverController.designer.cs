using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.ViewControllers.Dialogs
{
    partial class PopOverController
    {
        [Outlet]
        private NSCollectionView _collectionView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (_collectionView != null)
            {
                _collectionView.Dispose();
                _collectionView = null;
            }
        }
    }
}
