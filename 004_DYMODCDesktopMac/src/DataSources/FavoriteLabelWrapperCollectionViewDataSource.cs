/*
 * Feeds FavoriteLabelWrapper entries from Items to a collection view as "labelItem" cells, and
 * reports the item count through NumberOfItemsChanged on each count query.
 */
using DYMO.CrossPlatform.Services.Wrappers;
using DYMO.DCDesktop.Mac.CustomControllers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.DCDesktop.Mac.DataSources
{
	using AppKit;
	using Foundation;

	public class FavoriteLabelWrapperCollectionViewDataSource : NSCollectionViewDataSource
	{
		private IEnumerable<FavoriteLabelWrapper> _items;
		public event EventHandler<nint> NumberOfItemsChanged = null;

		public IEnumerable<FavoriteLabelWrapper> Items
		{
			get { return _items; }
			set 
			{
				_items = value; 
			}
		}
		private nint _lastNumberOfItems = -1;


		public FavoriteLabelWrapperCollectionViewDataSource() : base() { }

		public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			// Unlike the address source, there is no null fallback here, so Items must be set
			// before the view loads.
			var result = Items.Count();
			// While _lastNumberOfItems is still at its starting -1, any count differs from it and
			// the event fires.
			if (result != _lastNumberOfItems)
			{
				NumberOfItemsChanged?.Invoke(this, result);
			}

			return result;
		}

		public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var viewItem = collectionView.MakeItem("labelItem", indexPath) as FavoriteLabelCollectionViewItem;
			viewItem.FavoriteLabelWrapper = Items.ElementAt((int)indexPath.Item);

			return viewItem;
		}
	}
}
