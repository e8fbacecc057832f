/*
 * Lists network detail entries in a single section, binding each collection item to the entry at
 * the same position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class WifiNetworkDetailsDataSource : NSCollectionViewDataSource {
        private IEnumerable<NetworkDetailItem> _networkDetails;

        /// <summary>
        /// Only the reference is stored, and it is enumerated on every count and item request.
        /// </summary>
        public WifiNetworkDetailsDataSource(IEnumerable<NetworkDetailItem> networkDetails) {
            _networkDetails = networkDetails;
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            return _networkDetails.Count();
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            // Returns null when the identifier does not produce a
            // WifiNetworkDetailsCollectionViewItem; otherwise the item gets the entry at its
            // index.
            if (collectionView.MakeItem(WifiNetworkDetailsCollectionViewItem.ItemIdentifier, indexPath) is WifiNetworkDetailsCollectionViewItem item) {
                item.NetworkDetailItem = _networkDetails.ElementAt((int)indexPath.Item);
                return item;
            }
            else {
                return null;
            }
        }
    }
}
