/*
 * Shows favorite clip art in collapsible sections, one per distinct CategoryName among the
 * FavoriteClipArtWrapper entries of Clipart, in order of first appearance. Each section header is
 * a ClipartCategoryHeader, and its toggle adds or removes that category in _expandedCategoryNames.
 * A collapsed section reports zero items, so only expanded categories show their clip art. After a
 * toggle the source reloads the collection view it captured in GetNumberofItems, then raises
 * ExpandedSectionsChanged.
 */
namespace DYMO.DCDesktop.Mac.DataSources
{
    using System.Collections.Generic;
    using System.Linq;

    using AppKit;
    using Foundation;

    using DYMO.CrossPlatform.Services.Wrappers;
    using DYMO.DCDesktop.Mac.Views;
    using DYMO.DCDesktop.Mac.CustomControls;
    using System;

    public class ClipArtCollectionViewDataSource : NSCollectionViewDataSource
    {
        private NSCollectionView _collectionView;
        /// <summary>
        /// Names of the categories that are currently expanded. Section item counts and header
        /// states are both read from this list.
        /// </summary>
        private List<string> _expandedCategoryNames = new List<string>();
        private IEnumerable<BaseFavoriteWrapper> _clipart = new List<BaseFavoriteWrapper>();
        public event EventHandler ExpandedSectionsChanged;
        public IEnumerable<BaseFavoriteWrapper> Clipart
        {
            get { return _clipart; }
            set 
            {
                _clipart = value; 
            }
        }

        public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
        {
            // Keeps the view so Header_OnValueChanged can reload it. The header handler depends on
            // this method having run at least once.
            _collectionView = collectionView;
            // Counts every wrapper, not only clip art, so an empty Clipart returns before
            // ElementAt is given a section index.
            if (Clipart.Count() == 0)
            {
                return 0;
            }
            var clipart = Clipart.OfType<FavoriteClipArtWrapper>();
            var catName = clipart.Select(f => f.CategoryName).Distinct().ElementAt((int)section);
            // Example: categories A, B, A give sections A (0) and B (1). With only A expanded,
            // section 0 reports 2 items and section 1 reports 0.
            return _expandedCategoryNames.Contains(catName) ? clipart.Where(w => w.CategoryName == catName).Count() : 0;
        }

        public override nint GetNumberOfSections(NSCollectionView collectionView)
        {
            var clipart = Clipart.OfType<FavoriteClipArtWrapper>();
            return clipart.Select(w => w.CategoryName).Distinct().Count();
        }

        public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
        {
            var clipart = Clipart.OfType<FavoriteClipArtWrapper>();
            var catName = clipart.Select(w => w.CategoryName).Distinct().ElementAt((int)indexPath.Section);
            var items = clipart.Where(w => w.CategoryName == catName);

            var item = collectionView.MakeItem("clipartItem", indexPath) as ClipartCollectionViewItem;
            item.Wrapper = items.ElementAt((int)indexPath.Item);
            return item;
        }

        public override NSView GetView(NSCollectionView collectionView, NSString kind, NSIndexPath indexPath)
        {
            var clipart = Clipart.OfType<FavoriteClipArtWrapper>();

            var categoryNames = clipart.Select(w => w.CategoryName).Distinct();
            var catName = categoryNames.ElementAt((int)indexPath.Section);
            var catIndex = categoryNames.ToList().IndexOf(catName);

            var view = collectionView.MakeSupplementaryView(NSCollectionElementKind.SectionHeader, "sectionHeader", indexPath) as ClipartCategoryHeader;
            view.CollectionView = collectionView;
            // Headers can be reused, so unsubscribing first leaves one handler per header.
            view.OnValueChanged -= Header_OnValueChanged;
            view.OnValueChanged += Header_OnValueChanged;
            view.HeaderText = catName;
            view.IsExpanded = _expandedCategoryNames.Contains(catName);

            return view;
        }

        private void Header_OnValueChanged(object sender, EventArgs e)
        {
            var view = (sender as ClipartCategoryHeader);
            if (view.IsExpanded)
            {
                _expandedCategoryNames.Add(view.HeaderText);
            }
            else
            {
                _expandedCategoryNames.Remove(view.HeaderText);
            }

            // The list is updated before ReloadData so the reload reads the new expanded state.
            _collectionView.ReloadData();
            this.ExpandedSectionsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
