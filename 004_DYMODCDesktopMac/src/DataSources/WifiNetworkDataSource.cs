/*
 * Lists available Wi-Fi networks in a single section, one item per element of the network
 * sequence, matched by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.DCDesktop.ViewModels.NetworkConfigureVMs;
using Foundation;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class WifiNetworkDataSource : NSCollectionViewDataSource {
        private IEnumerable<AvailableWiFiNetwork> _networks;

        /// <summary>
        /// Only the reference is stored, and it is enumerated on every count and item request.
        /// </summary>
        public WifiNetworkDataSource(IEnumerable<AvailableWiFiNetwork> networks) {
            _networks = networks;
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            return _networks.Count();
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            // Returns null when the identifier does not produce a WifiNetworkCollectionViewItem.
            if (collectionView.MakeItem(WifiNetworkCollectionViewItem.ItemIdentifier, indexPath) is WifiNetworkCollectionViewItem item) {
                item.WiFiNetwork = _networks.ElementAt((int)indexPath.Item);
                return item;
            }
            else {
                return null;
            }
        }
    }
}
