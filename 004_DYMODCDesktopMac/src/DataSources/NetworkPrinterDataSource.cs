/*
 * Lists discovered network printers in a single section. Each item's position maps directly to the
 * same position in the printer sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.LabelAPI.Helpers;
using Foundation;

namespace DYMO.DCDesktop.Mac.DataSources {
    public class NetworkPrinterDataSource : NSCollectionViewDataSource {
        private IEnumerable<DiscoveredNetworkPrinter> _printers;

        /// <summary>
        /// Only the reference is stored. Count and ElementAt enumerate the sequence on each call,
        /// so changes made to it appear at the next reload.
        /// </summary>
        public NetworkPrinterDataSource(IEnumerable<DiscoveredNetworkPrinter> printers) {
            _printers = printers;
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section) {
            return _printers.Count();
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath) {
            NetworkPrinterCollectionViewItem item = collectionView.MakeItem("networkPrinterItem", indexPath) as NetworkPrinterCollectionViewItem;
            // The item's index is its position in the sequence; the cast result is used without a
            // null check.
            item.Printer = _printers.ElementAt((int)indexPath.Item);
            return item;
        }
    }
}
