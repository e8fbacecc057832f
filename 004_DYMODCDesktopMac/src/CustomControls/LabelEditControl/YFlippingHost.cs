/*
 * A borderless, transparent box whose content view hosts child views positioned with their Y
 * mirrored against the box height. FlipAndAddSubview can flip a child's frame and then inserts it
 * above the child with the highest ZIndex. AddBelowType inserts a view below the first child of a
 * given type. MoveInZOrder re-sorts all children by ZIndex.
 */
using System;
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	public class YFlippingHost : NSBox
	{
		#region Methods
		public NSView SubviewHost {
			get { return ContentView as NSView; }
		}
		#endregion

		#region Constructors

		public YFlippingHost (CGRect frameRect) : base (frameRect)
		{
			Initialize ();
		}

		public YFlippingHost () : base ()
		{
			Initialize ();
		}

		void Initialize ()
		{
			BoxType = NSBoxType.NSBoxCustom;
			BorderType = NSBorderType.NoBorder;
			BorderColor = NSColor.FromCalibratedRgb (0, 0, 1);
			FillColor = UIColors.Transparent;
			// Hack to kill the box decorations:
			TitlePosition = NSTitlePosition.NoTitle;
			ContentViewMargins = new CGSize (0, 0);
		}
		#endregion

		#region Methods
		public CGRect FlipAndAddSubview (NSView aView, bool flipYLocation = true)
		{
			if (flipYLocation) {
				FlipChildFrame (aView);
			}

			// Only indices above −100 count. The first child with the largest ZIndex wins, and
			// children without ISupportsZIndex are ignored. If no child qualifies, the view is
			// added on top of all the others.
			ISupportsZIndex top = null;
			int maxIndex = -100;
			foreach (NSView subView in ((NSView)ContentView).Subviews) {
				var suppZIndex = subView as ISupportsZIndex;
				if (suppZIndex != null) {
					if (suppZIndex.ZIndex > maxIndex) {
						maxIndex = suppZIndex.ZIndex;
						top = suppZIndex;
					}
				}
			}


			if (top == null) {
				SubviewHost.AddSubview (aView);
			} else {
				SubviewHost.AddSubview (aView, NSWindowOrderingMode.Above, (NSView)top);
			}

			return aView.Frame;
		}

		public void AddBelowType<T>(NSView theView) where T : NSView
		{
			// If no child of type T exists, the view is simply added on top.
			var removeView = ((NSView)ContentView).Subviews.Where (s => s is T).FirstOrDefault ();
			if (removeView != null) {
				SubviewHost.AddSubview (theView, NSWindowOrderingMode.Below, removeView);
			} else {
				SubviewHost.AddSubview (theView);
			}
		}

		public void MoveInZOrder(ISupportsZIndex vm)
		{
			// Children without ISupportsZIndex sort first and end up at the back. The rest follow
			// in ascending ZIndex, so the highest index ends up frontmost.
			var subViews = new System.Collections.Generic.List<NSView> (((NSView)ContentView).Subviews);

			subViews.Sort (delegate(NSView v1, NSView v2) {
				var iv1 = v1 as ISupportsZIndex;
				var iv2 = v2 as ISupportsZIndex;
				if(iv1 == null)
				{
					return iv2 == null ? 0 : -1;
				}

				if(iv2 == null){
					return 1;
				}
				return iv1.ZIndex.CompareTo (iv2.ZIndex);
			});

			((NSView)ContentView).Subviews = subViews.ToArray ();
		}

		#endregion

		#region Helper Methods


		public void FlipChildFrame (NSView aView)
		{
			aView.Frame = FlipFrame (aView.Frame);
		}

		public CGRect FlipFrame (CGRect viewRect)
		{
			CGPoint viewOrigin = viewRect.Location;
			// Y is mirrored within the box height. In a box 100 high, a child at y = 10 with
			// height 20 moves to y = 100 − (10 + 20) = 70.
			var newY = Frame.Size.Height - (viewOrigin.Y + viewRect.Height);

			return new CGRect (new CGPoint (viewOrigin.X, newY), viewRect.Size);
		}

		#endregion

		public override CGRect Frame {
			get {
				return base.Frame;
			}
			set {

				base.Frame = value;
			}
		}
	}
}
