/*
 * A transparent, rounded row that keeps the error it stands for and raises Clicked on a single
 * mouse-down.
 */
using System;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.CrossPlatform.Services.ServiceImplementations;
using Foundation;
using AppKit;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	public class LabelObjectErrorCollectionItemView : NSView
	{
		public EventHandler Clicked;

		public LabelObjectError LabelObjectError { get; set; }

		public LabelObjectErrorCollectionItemView(CGRect frame, LabelObjectError labelObjectError) : base(frame)
		{
			this.Frame = frame;
			this.LabelObjectError = labelObjectError;
			WantsLayer = true;

			Shadow = new NSShadow();

			Layer.BackgroundColor = UIColors.Transparent.CGColor;
			Layer.CornerRadius = 3;
			Layer.BorderWidth = 0;
		}

		/// <summary>
		/// Passes the event to the base class first, then raises Clicked only for a click count of
		/// 1, so the second press of a double click is ignored.
		/// </summary>
		public override void MouseDown(NSEvent theEvent)
		{
			base.MouseDown(theEvent);
			if (theEvent.ClickCount == 1)
			{
				if (Clicked != null)
					Clicked(this, EventArgs.Empty);
			}
		}
	}
}
