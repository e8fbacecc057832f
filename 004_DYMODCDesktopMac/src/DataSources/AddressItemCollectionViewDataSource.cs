/*
 * Supplies address book entries from Items to a collection view as reusable "addressBookEntryItem"
 * cells. Each cell gets the source's Enable, EnableEditing and MainWidthOverride settings and is
 * marked selected when its entry is in SelectedEntries. Cells report selection toggles back to
 * AddressViewItem_OnSelectItemChanged, which raises SelectedItemChanged only when a cell's state
 * disagrees with SelectedEntries.
 */
using DYMO.AddressBook;
using DYMO.DCDesktop.Mac.Views;
using Foundation;
using System;
using System.Linq;

namespace DYMO.DCDesktop.Mac.DataSources
{
	using System.Collections.ObjectModel;
	using System.Collections.Generic;
	using AppKit;

	public class AddressItemCollectionViewDataSource : NSCollectionViewDataSource
	{
		private AddressListEntry currentClickedEntry = null;
		public event EventHandler<nint> NumberOfItemsChanged = null;
		public event EventHandler SelectedItemChanged = null;
		public ObservableCollection<AddressListEntry> Items { get; set; }
		public List<AddressListEntry> SelectedEntries { get; set; } = new List<AddressListEntry>();
		public bool EnableEditing { get; set; }
		public bool EnableGrouping { get; set; }
		public bool Enable { get; set; } = true;
		public float? MainWidthOverride { get; set; }
		private nint _lastNumberOfItems = -1;

		public AddressItemCollectionViewDataSource() : base()
		{
		}

		public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var viewItem = collectionView.MakeItem("addressBookEntryItem", indexPath) as AddressBookEntryViewItem;
			var entry = Items.ElementAt((int)indexPath.Item);
			viewItem.Index = (int)indexPath.Item;
			viewItem.Enabled = Enable;
			viewItem.AddressEntry = entry;
			viewItem.CanEditAddress = EnableEditing;
			viewItem.Selected = SelectedEntries.Contains(entry);
			// Cells can be reused, so removing the handler before adding it leaves one
			// subscription from this source per cell.
			viewItem.OnSelectItemChanged -= AddressViewItem_OnSelectItemChanged;
			viewItem.OnSelectItemChanged += AddressViewItem_OnSelectItemChanged;
			viewItem.MainWidthOverride = MainWidthOverride;

			return viewItem;
		}

		public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			var result = Items?.Count() ?? 0;
			// A null Items counts as 0. _lastNumberOfItems starts at -1, which no count equals, so
			// while it holds that value every query raises the event.
			if (result != _lastNumberOfItems)
			{
				NumberOfItemsChanged?.Invoke(this, result);
			}

            return result;
		}

		private void AddressViewItem_OnSelectItemChanged(object sender, EventArgs e)
		{
			var viewItem = sender as AddressBookEntryViewItem;
			// Raises only on a mismatch: a cell turned on whose entry is not yet in
			// SelectedEntries, or a cell turned off whose entry still is. This handler does not
			// change SelectedEntries itself.
			if (viewItem.Selected && !SelectedEntries.Contains(viewItem.AddressEntry))
			{
				SelectedItemChanged?.Invoke(sender, null);
			}
			else if (!viewItem.Selected && SelectedEntries.Contains(viewItem.AddressEntry))
			{
				SelectedItemChanged?.Invoke(sender, null);
			}
		}
	}
}
