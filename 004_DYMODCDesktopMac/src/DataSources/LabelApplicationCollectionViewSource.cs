/*
 * Supplies LabelApplicationItem entries to a collection view as "labelApplicationItem" cells.
 * Items can be given in the constructor or assigned later. It must be non-null before the view
 * asks for its count, because the count is taken without a null check.
 */
namespace DYMO.DCDesktop.Mac.DataSources
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using AppKit;
    using Foundation;

    using DYMO.DCDesktop.Models;
    using DYMO.DCDesktop.Mac.Views;

    public class LabelApplicationCollectionViewSource : NSCollectionViewDataSource
    {
        private IEnumerable<LabelApplicationItem> _items;

        public event EventHandler<nint> NumberOfItemsChanged = null;

        public IEnumerable<LabelApplicationItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        private nint _lastNumberOfItems = -1;


        public LabelApplicationCollectionViewSource() : base() { }

        /// <summary>
        /// Same as assigning Items after calling the parameterless constructor.
        /// </summary>
        public LabelApplicationCollectionViewSource(IEnumerable<LabelApplicationItem> labelApplications) : base()
        {
            this.Items = labelApplications;
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
        {
            var result = Items.Count();
            // The stored count starts at -1, so while it holds that value every query raises
            // NumberOfItemsChanged with the current count.
            if (result != this._lastNumberOfItems)
            {
                NumberOfItemsChanged?.Invoke(this, result);
            }

            return result;
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
        {
            var viewItem = collectionView.MakeItem("labelApplicationItem", indexPath) as LabelApplicationCollectionViewItem;
            viewItem.LabelApplicationItem = this.Items.ElementAt((int)indexPath.Item);

            return viewItem;
        }
    }
}
