/*
 * Shows Images as a flat list of "clipartItem" cells. Assigning Images reloads the collection
 * view, once one has queried the count, and then raises DataChanged. Callers refresh the list by
 * replacing the whole sequence.
 */
namespace DYMO.DCDesktop.Mac.DataSources
{
    using System.Collections.Generic;
    using System;
    using System.Linq;

    using AppKit;

    using DYMO.CrossPlatform.Services.Wrappers;
    using DYMO.DCDesktop.Mac.Views;

    public class ImagesCollectionViewDataSource : NSCollectionViewDataSource
    {
        private NSCollectionView _collectionView;
        private List<string> _expandedCategoryNames = new List<string>();
        private IEnumerable<BaseFavoriteWrapper> _images = new List<BaseFavoriteWrapper>();
        public event EventHandler DataChanged;

        public IEnumerable<BaseFavoriteWrapper> Images
        {
            get 
            { 
                return _images; 
            }
            set
            {
                _images = value;
                // _collectionView is null until GetNumberofItems has run, so a set before the
                // first load only raises the event.
                _collectionView?.ReloadData();
                DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
        {
            _collectionView = collectionView;
            return Images.Count();
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, Foundation.NSIndexPath indexPath)
        {
            var item = collectionView.MakeItem("clipartItem", indexPath) as ClipartCollectionViewItem;
            // Each cell gets the wrapper at its item index, and its identifier is then set to an
            // empty string.
            item.Wrapper = Images.ElementAt((int)indexPath.Item);
            ((NSViewController)item).Identifier = string.Empty;

            return item;
        }
        
    }
}
