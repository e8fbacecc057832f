/*
 * Clip view that centers a document narrower than itself and pins a shorter document to the top
 * instead of letting it sit at the bottom.
 */
using System;
using AppKit;
using Foundation;
using CoreGraphics;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register ("CenteringClipView")]
	public class CenteringClipView : NSClipView
	{
		public CenteringClipView ()
		{
		}

		public CenteringClipView (ObjCRuntime.NativeHandle handle) : base (handle)
		{
		}

		[Export ("initWithFrame:")]
		public CenteringClipView (CGRect frameRect) : base (frameRect)
		{
		}

		public override CGRect ConstrainBoundsRect (CGRect proposedBounds)
		{
			CGRect rect = base.ConstrainBoundsRect (proposedBounds);
			if (this.DocumentView == null)
				return rect;

			CGRect frame = this.DocumentView.Frame;

			if (frame.Width < proposedBounds.Width)
				rect.X = (nfloat)Math.Floor ((proposedBounds.Width - frame.Width) / -2.0);

			if (frame.Height < proposedBounds.Height)
				rect.Y = frame.Height - proposedBounds.Height;

			return rect;
		}
	}
}
