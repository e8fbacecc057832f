/*
 * Shows LabelObjectSelectionWrapper entries as "labelObjectCollectionEntryItem" cells. Each cell's
 * selection, edit button and error marker follow its wrapper's flags. Every selection toggle from
 * a cell is forwarded unchanged through SelectedItemChanged, with the cell as sender. Building the
 * cell for the object named in CurrentEditingLableObjectName clears that name to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.DCDesktop.Mac.Views;
using DYMO.DCDesktop.Wrappers;
using Foundation;

namespace DYMO.DCDesktop.Mac.DataSources
{
	using AppKit;

	public class LabelObjectCollectionViewDataSource : NSCollectionViewDataSource
	{
		private string _currentEditingLableObjectName = null;
		public event EventHandler<nint> NumberOfItemsChanged = null;
		public event EventHandler SelectedItemChanged = null;
		public string CurrentEditingLableObjectName
		{
			get { return _currentEditingLableObjectName; }
			set { _currentEditingLableObjectName = value; }
		}

		public IEnumerable<LabelObjectSelectionWrapper> Items { get; set; }

		public LabelObjectCollectionViewDataSource() : base() { }

		public override NSCollectionViewItem GetItem(NSCollectionView collectionView, NSIndexPath indexPath)
		{
			var viewItem = collectionView.MakeItem("labelObjectCollectionEntryItem", indexPath) as LabelObjectCollectionViewItem;
			var labelObjectEntry = Items.ElementAt((int)indexPath.Item);
			viewItem.Index = (int)indexPath.Item;
			viewItem.LabelObjectEntry = labelObjectEntry;
			// The edit button is enabled only on selected entries.
			viewItem.CanEditObjectButtonClick = labelObjectEntry.IsSelected;
			viewItem.Selected = labelObjectEntry.IsSelected;
			viewItem.LabelObjectHasError = labelObjectEntry.ObjectNameHasError;
			viewItem.OnSelectItemChanged -= ObjectViewItem_OnSelectItemChanged;
			viewItem.OnSelectItemChanged += ObjectViewItem_OnSelectItemChanged;
			// Example: with the name set to "Title", building the cell for the object named
			// "Title" resets it to empty, so later cells no longer match.
			if(CurrentEditingLableObjectName == labelObjectEntry.LabelObject.Name)
			{
				CurrentEditingLableObjectName = string.Empty;
			}


			return viewItem;
		}

		public override nint GetNumberofItems(NSCollectionView collectionView, nint section)
		{
			// A null Items counts as zero, and no count event is raised here.
			return Items?.Count() ?? 0;
		}

		private void ObjectViewItem_OnSelectItemChanged(object sender, EventArgs e)
		{
			SelectedItemChanged?.Invoke(sender, null);
		}
	}
}
