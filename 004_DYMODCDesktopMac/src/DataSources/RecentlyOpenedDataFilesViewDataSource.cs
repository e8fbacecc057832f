/*
 * Lists recently opened data files in a single section. GetNumberofItems also reports the count
 * through NumberOfItemsChanged, but only when it differs from the last count reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.Views;
using Foundation;
using AppKit;
using DYMO.DCDesktop.Resources.Localization;
using DYMO.DCDesktop.Mac.Styles;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.CustomControls;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class RecentlyOpenedDataFilesViewDataSource : NSCollectionViewDataSource {

        public event EventHandler<nint> NumberOfItemsChanged;

        private IEnumerable<DataFileWrapper> _items;
        public IEnumerable<DataFileWrapper> Items {
            get { return _items; }
            set {
                _items = value;
            }
        }

        /// <summary>
        /// Starts at -1, which no real count can equal, so the first query always reports, even a
        /// count of zero.
        /// </summary>
        private nint _lastNumberOfItems = -1;



        public RecentlyOpenedDataFilesViewDataSource() {
        }


        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            RecentDataFileCollectionViewItem item = collectionView.MakeItem("recentFileItem", indexPath) as RecentDataFileCollectionViewItem;
            // Positions index into Items in its enumeration order.
            item.DataFileWrapper = Items.ElementAt((int)indexPath.Item);
            return item;

        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            var retVal = Items.Count();
            // For example, the counts 3, 3, 2 raise events carrying 3 and then 2, with nothing for
            // the repeated 3.
            if (retVal != _lastNumberOfItems) {
                _lastNumberOfItems = retVal;
                NumberOfItemsChanged?.Invoke(this, retVal);
            }
            return retVal;
        }
    }
}
