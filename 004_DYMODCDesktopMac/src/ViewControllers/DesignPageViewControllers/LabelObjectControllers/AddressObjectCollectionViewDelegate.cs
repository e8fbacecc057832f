/*
 * Gives the collection view fixed layout metrics: every item is 235 by 110 points, rows sit at
 * least 5 points apart, and each section is padded 5 points above and below.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using DYMO.DCDesktop.Mac.Delegates;


namespace DYMO.DCDesktop.Mac.ViewControllers.DesignPageViewControllers.LabelObjectControllers
{
    public class AddressObjectCollectionViewDelegate : CollectionViewChangedDelegate
    {
        public override CGSize SizeForItem(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, NSIndexPath indexPath)
        {
            return new CGSize(235, 110);
        }


        public override nfloat MinimumLineSpacing(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, nint section)
        {
            return 5; // The invisible minimum collectionview's inset required to fix the layout after i remove an item.
        }

        public override NSEdgeInsets InsetForSection(NSCollectionView collectionView, NSCollectionViewLayout collectionViewLayout, nint section)
        {
            // NSEdgeInsets takes top, left, bottom, right, so the sides get no padding.
            return new NSEdgeInsets(5, 0, 5, 0);
        }
    }
}
