/*
 * Feeds ImportedTableRowItem rows from Items to a collection view as "importedTableRowEntryItem"
 * cells. Each cell's selection and background follow its row's Selected flag. A null Items counts
 * as zero, and the count is reported through NumberOfItemsChanged.
 */
using DYMO.AddressBook.Models;
using DYMO.DCDesktop.Mac.Views;
using Foundation;
using System;
using System.Linq;
using static DYMO.Application.Mac.Styles.UIColors;

namespace DYMO.DCDesktop.Mac.DataSources
{
	using System.Collections.ObjectModel;
	using AppKit;

	public class ImportedRowCollectionViewDataSource : NSCollectionViewDataSource
	{
		private nint _lastNumberOfItems = -1;

		public event EventHandler<nint> NumberOfItemsChanged = null;
		public ObservableCollection<ImportedTableRowItem> Items { get; set; }

		public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var viewItem = collectionView.MakeItem("importedTableRowEntryItem", indexPath) as ImportedTableRowViewItem;
			var entryitem = Items.ElementAt((int)indexPath.Item);
			ApplyImportedRowViewItem(viewItem, entryitem);

			return viewItem;
		}

		public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			var result = Items?.Count() ?? 0;
			if (result != _lastNumberOfItems)
			{
				NumberOfItemsChanged?.Invoke(this, result);
			}

			return result;
		}

		/// <summary>
		/// Selected rows get the DYMOColor background and others get white. Both cases are set
		/// because cells can be reused. The cell's view must be layer-backed, because its layer is
		/// written directly.
		/// </summary>
		private void ApplyImportedRowViewItem(ImportedTableRowViewItem viewItem, ImportedTableRowItem entryItem)
		{
			viewItem.RowEntry = entryItem;
			viewItem.Selected = entryItem.Selected;
			((NSViewController)viewItem).View.Layer.BackgroundColor = entryItem.Selected ? DYMOColor.CGColor : AppKit.NSColor.White.CGColor;

		}
	}
}
