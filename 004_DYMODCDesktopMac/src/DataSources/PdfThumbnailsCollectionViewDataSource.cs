/*
 * Shows PDF page thumbnails for the page numbers held in Pages. Setting Pages reloads the
 * collection view and raises DataChanged. The view is only known after it has asked for an item
 * count, so a reload happens only from then on. Before that, the view reads Pages on its first
 * query anyway.
 */
using System;
using System.Collections.Generic;
using AppKit;
using CoreGraphics;
using DYMO.Application.AllPlatforms.Interfaces;
using DYMO.DCDesktop.Mac.Views;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class PdfThumbnailsCollectionViewDataSource : NSCollectionViewDataSource {
        /// <summary>
        /// Captured in GetNumberofItems, and used only by the Pages setter to reload.
        /// </summary>
        private NSCollectionView _collectionView;
        private IPDFViewHelper _pdfViewHelper;
        private IList<int> _pages = new List<int>();

        public PdfThumbnailsCollectionViewDataSource(IPDFViewHelper pdfViewHelper) {
            _pdfViewHelper = pdfViewHelper;

        }

        public event EventHandler DataChanged;

        /// <summary>
        /// Page numbers are stored as given; a null list would throw at the next item count.
        /// </summary>
        public IList<int> Pages { get { return _pages; } set {
                _pages = value;
                _collectionView?.ReloadData();

                DataChanged?.Invoke(this, EventArgs.Empty);
            } }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            _collectionView = collectionView;
            return _pages.Count;
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            PdfThumbnailCollectionViewItem item = collectionView.MakeItem(PdfThumbnailCollectionViewItem.DefaultIdentifier, indexPath) as PdfThumbnailCollectionViewItem;
            // Maps position to page number. With Pages [2, 5], item 1 shows page 5.
            item.PageNumber = _pages[(int)indexPath.Item];
            // Asks the helper for a thumbnail for each item, every time that item is fetched.
            item.Image = _pdfViewHelper.GetThumbnail<NSImage>(item.PageNumber);
            return item;
        }
    }
}
