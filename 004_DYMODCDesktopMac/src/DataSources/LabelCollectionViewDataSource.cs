/*
 * Shows label templates from Items as "labelItem" cells, one per ILabel in enumeration order.
 * NumberOfItemsChanged is raised with the count each time the count is queried while it differs
 * from the stored value.
 */
using DYMO.DCDesktop.Mac.CustomControllers;
using DYMO.LabelAPI.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.DCDesktop.Mac.DataSources
{
	using AppKit;
	using Foundation;

	public class LabelCollectionViewDataSource : NSCollectionViewDataSource
	{
		/// <summary>
		/// Label template collection.
		/// </summary>
		private IEnumerable<ILabel<ILayoutManager>> _items;
		public event EventHandler<nint> NumberOfItemsChanged = null;

		public IEnumerable<ILabel<ILayoutManager>> Items
		{
			get { return _items; }
			set { _items = value; }
		}

		private nint _lastNumberOfItems = -1;


		public LabelCollectionViewDataSource() : base() { }

		public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			// Items has no null fallback, so it must be set first. ElementAt in GetItem walks the
			// sequence again for each index.
			var result = Items.Count();
			if (result != this._lastNumberOfItems)
			{
				NumberOfItemsChanged?.Invoke(this, result);
			}

			return result;
		}

		public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var viewItem = collectionView.MakeItem("labelItem", indexPath) as LabelCollectionViewItem;
			viewItem.Label = this.Items.ElementAt((int)indexPath.Item);

			return viewItem;
		}
	}
}
