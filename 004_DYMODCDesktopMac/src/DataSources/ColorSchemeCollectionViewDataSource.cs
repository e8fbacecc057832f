/*
 * Shows each design of Wrapper.Designs as a "colorSchemeItem" cell, one item per design. Wrapper
 * must be set before the collection view asks for its count.
 */
namespace DYMO.DCDesktop.Mac.DataSources
{
    using AppKit;
    using Foundation;
    using DYMO.CrossPlatform.Services.Wrappers;
    using DYMO.DCDesktop.Mac.Views;

    public class ColorSchemeCollectionViewDataSource : NSCollectionViewDataSource
    {
        private MultipleLabelInfoWrapper _wrapper;
        public MultipleLabelInfoWrapper Wrapper
        {
            get { return _wrapper; }
            set { _wrapper = value; }
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
        {
            return this.Wrapper.Designs.Count;
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
        {
            var item = collectionView.MakeItem("colorSchemeItem", indexPath) as ColorSchemeCollectionViewItem;
            // The item index maps straight to the index in the design list.
            item.Wrapper = this.Wrapper.Designs[(int)indexPath.Item];

            return item;
        }
    }
}
