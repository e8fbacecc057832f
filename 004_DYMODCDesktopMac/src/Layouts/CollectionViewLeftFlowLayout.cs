/*
 * A flow layout that packs equal-size items left to right from SectionInset.Left and wraps them
 * onto new rows. PrepareLayout computes all frames and caches them for the query overrides, and
 * subclasses replace SetupAttributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.Layouts
{
	[Register("CollectionViewLeftFlowLayout")]
	public class CollectionViewLeftFlowLayout : NSCollectionViewFlowLayout
	{
		protected NSCollectionViewLayoutAttributes[] _cachedAttributes;
		protected CGRect _contentBounds;



		public CollectionViewLeftFlowLayout(NativeHandle handle) : base(handle)
		{
		}

		public override void PrepareLayout()
		{
			base.PrepareLayout();
			SetupAttributes();
		}

		protected virtual void SetupAttributes()
		{
			_contentBounds = new CGRect();
			nfloat xPosition = SectionInset.Left;
			nfloat yPosition = 0f;
			List<NSCollectionViewLayoutAttributes> attributes = new List<NSCollectionViewLayoutAttributes>();

			for (int i = 0; i < CollectionView.GetNumberOfItems(0); i++)
			{
				if (i > 0)
				{
					// The first item never wraps. The >= test also wraps an item that would end
					// exactly at the right edge. For example, with inset 10, width 90, spacing 10
					// and a right edge of 300, the third item at x 210 moves to the second row.
					if (xPosition + ItemSize.Width >= CollectionView.Bounds.Right)
					{
						xPosition = SectionInset.Left;
						yPosition += (ItemSize.Height + MinimumInteritemSpacing);
					}
				}

				NSCollectionViewLayoutAttributes attribute = NSCollectionViewLayoutAttributes.CreateForItem(NSIndexPath.Create(0, i));
				attribute.Frame = new CGRect(xPosition, yPosition, ItemSize.Width, ItemSize.Height);

				attributes.Add(attribute);

				xPosition += (ItemSize.Width + MinimumInteritemSpacing);

				_contentBounds = _contentBounds.UnionWith(attribute.Frame);
			}

			_cachedAttributes = attributes.ToArray();
		}

		public override CGSize CollectionViewContentSize => _contentBounds.Size;

		public override NSCollectionViewLayoutAttributes[] GetLayoutAttributesForElements(CGRect rect)
		{
			// Frames come from the cache built in PrepareLayout, with nothing recomputed per
			// query.
			return _cachedAttributes.Where(p => p.Frame.IntersectsWith(rect)).ToArray();
		}

		public override NSCollectionViewLayoutAttributes GetLayoutAttributesForItem(NSIndexPath indexPath)
		{
			// Only section 0 is laid out, so the item index maps straight into the cache.
			return _cachedAttributes[indexPath.Item];
		}
	}
}
