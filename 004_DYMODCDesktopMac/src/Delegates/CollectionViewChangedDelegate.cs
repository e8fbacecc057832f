using System;
using AppKit;
using Foundation;

namespace DYMO.DCDesktop.Mac.Delegates
{
    /// <summary>
    /// Flow-layout delegate of a collection view that reports every change of its selection.
    /// Items selected or deselected (also by DeselectAll) raise <see cref="SelectionChanged"/>;
    /// the handlers read the collection view's SelectionIndexPaths themselves.
    /// </summary>
    public class CollectionViewChangedDelegate : NSCollectionViewDelegateFlowLayout
    {
        /// <summary>
        /// Raised after items were selected or deselected.
        /// </summary>
        public event EventHandler SelectionChanged;

        public override void ItemsSelected(NSCollectionView collectionView, NSSet indexPaths)
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void ItemsDeselected(NSCollectionView collectionView, NSSet indexPaths)
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
