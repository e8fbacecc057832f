/*
 * Lays out collection view items in one left-aligned column whose rows grow with their text. Each
 * row's height comes from measuring the item text after GetAdjustedTextToGetNewHeight adds extra
 * line breaks. The data source type picks which items are read. Frames and content bounds go into
 * the fields inherited from CollectionViewLeftFlowLayout, and its queries serve them from there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.AddressBook.Models;
using DYMO.DCDesktop.Mac.DataSources;
using DYMO.DCDesktop.Wrappers;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Layouts
{
	[Register("CollectionViewExpandableLayout")]
	public class CollectionViewExpandableLayout : CollectionViewLeftFlowLayout
	{
		public CollectionViewExpandableLayout(NativeHandle handle) : base(handle)
		{
		}

		protected override void SetupAttributes()
		{
			_contentBounds = new CGRect();
			nfloat yPosition = 0f;
			List<NSCollectionViewLayoutAttributes> attributes = new List<NSCollectionViewLayoutAttributes>();

			// With any other data source the cache stays empty and no items are laid out.
			if (CollectionView.DataSource is ImportedRowCollectionViewDataSource)
				SetupImportedRowCollectionViewDataSource(yPosition, attributes);
			else if (CollectionView.DataSource is LabelObjectCollectionViewDataSource)
				SetupLabelObjectCollectionViewDataSource(yPosition, attributes);

			_cachedAttributes = attributes.ToArray();
		}

		/// <summary>
		/// lastYPosition is a copy, so each row's y advances locally from 0.
		/// </summary>
		private void SetupImportedRowCollectionViewDataSource(nfloat lastYPosition, List<NSCollectionViewLayoutAttributes> attributes)
		{
			for (int i = 0; i < CollectionView.GetNumberOfItems(0); i++)
			{
				ImportedTableRowItem item = (CollectionView.DataSource as ImportedRowCollectionViewDataSource).Items[i];

				// Text is measured at the item width with up to 1000 points of height. Rows are at
				// least 21 points, plus 4 points of padding, so a 17-point label gives a 25-point
				// row.
				var sizeOfLabel = NSTextField.CreateLabel(GetAdjustedTextToGetNewHeight(item.TextValue, 32)).SizeThatFits(new CGSize(ItemSize.Width, 1000));
				nfloat heightOfLabelText = (sizeOfLabel.Height > 21 ? sizeOfLabel.Height : 21);
				heightOfLabelText += 2;
				heightOfLabelText += 2;
				var attribute = GetAttributes(i, lastYPosition, heightOfLabelText);
				attributes.Add(attribute);

				_contentBounds = _contentBounds.UnionWith(attribute.Frame);
				lastYPosition += heightOfLabelText + MinimumInteritemSpacing;
			}
		}

		private void SetupLabelObjectCollectionViewDataSource(nfloat lastYPosition, List<NSCollectionViewLayoutAttributes> attributes)
		{
			// Items are read by index, so Items must hold at least as many entries as the
			// collection view reports.
			LabelObjectSelectionWrapper[] labelObjectSelectionWrapper = 
				(CollectionView.DataSource as LabelObjectCollectionViewDataSource)?.Items?.ToArray();

			for (int i = 0; i < CollectionView.GetNumberOfItems(0); i++)
			{
				var sizeOfLabel = NSTextField.CreateLabel(GetAdjustedTextToGetNewHeight(labelObjectSelectionWrapper[i].LabelObject.Name, 32)).SizeThatFits(new CGSize(ItemSize.Width, 1000));
				// Here the minimum is 35, plus 25 when the object name has an error, plus the same
				// 4 points of padding. A 20-point name with an error gives 35 + 25 + 4 = 64.
				nfloat heightOfLabelText = (sizeOfLabel.Height > 35 ? sizeOfLabel.Height : 35);
				heightOfLabelText += (labelObjectSelectionWrapper[i].ObjectNameHasError ? 25 : 0);
				heightOfLabelText += 2;
				heightOfLabelText += 2;
				var attribute = GetAttributes(i, lastYPosition, heightOfLabelText);
				attributes.Add(attribute);

				_contentBounds = _contentBounds.UnionWith(attribute.Frame);
				lastYPosition += heightOfLabelText + MinimumInteritemSpacing;
			}
		}

		private NSCollectionViewLayoutAttributes GetAttributes(int i, nfloat lastYPosition, nfloat height)
		{
			NSCollectionViewLayoutAttributes attribute = NSCollectionViewLayoutAttributes.CreateForItem(NSIndexPath.Create(0, i));
			attribute.Frame = new CGRect(0, lastYPosition, ItemSize.Width, height);
			return attribute;
		}

		/// <summary>
		/// Adds a line break for each full chunk of numberOfChar characters, so long lines measure
		/// taller. With 32, a 70-character line becomes itself followed by two breaks, and a
		/// 10-character line gets one break unless it is the last line.
		/// </summary>
		private string GetAdjustedTextToGetNewHeight(string textValue, int numberOfChar)
		{
			var adjustedString = string.Empty;
			string[] splitted = textValue.Split('\n');
			for (int i = 0; i < splitted.Length; i++)
			{
				// Lines shorter than numberOfChar give 0 and are copied once.
				int fullChunkCount = splitted[i].Length / numberOfChar;
				if (fullChunkCount < 1)
				{
					adjustedString += splitted[i];
					if (i < splitted.Length - 1)
						adjustedString += Environment.NewLine;
				}

				for (int j = 0; j < fullChunkCount; j++)
				{
					if (j < 1)
					{
						adjustedString += splitted[i];
					}
					if (i < splitted.Length - 1 || j < fullChunkCount)
					{
						adjustedString += Environment.NewLine;
					}
				}
			}

			return adjustedString;
		}
	}
}
