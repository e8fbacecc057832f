/*
 * Borderless, untitled NSBox that hosts a button's content view at full size and turns mouse-up
 * events into a Clicked event. It keeps a tracking area matching its current bounds, and on every
 * redraw it passes its frame to a resize-aware first content subview.
 */
using AppKit;
using CoreGraphics;
using Foundation;
using System;
using System.Linq;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class ButtonBox : NSBox
    {
        public ButtonBox(CGRect frame, NSView buttonView)
        {
            // Zero margins and no border or title let buttonView, given the box's size at a zero
            // origin, fill the box.
            Frame = frame;
            ContentViewMargins = new CGSize();
            BoxType = NSBoxType.NSBoxCustom;
            BorderType = NSBorderType.NoBorder;
            TitlePosition = NSTitlePosition.NoTitle;
            buttonView.Frame = new CGRect(0, 0, frame.Width, frame.Height);
            AddSubview(buttonView);
        }

        public event EventHandler Clicked;

        /// <summary>
        /// AppKit calls this when geometry changes. The old area is removed before a new one
        /// covering the current Bounds is added, so areas don't pile up.
        /// </summary>
        public override void UpdateTrackingAreas()
        {
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
            }

            _trackingArea = new NSTrackingArea(Bounds, (NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.ActiveAlways), this, null);
            AddTrackingArea(_trackingArea);
        }

        private	NSTrackingArea _trackingArea { get; set; }

        /// <summary>
        /// Raises Clicked on every mouse-up this view receives, with no check of where the pointer
        /// is.
        /// </summary>
        public override void MouseUp(NSEvent theEvent)
        {
            if (Clicked != null)
                Clicked(this, EventArgs.Empty);
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);
            // Only the first subview of ContentView is checked. It gets the box's Frame on each
            // redraw.
            if (ContentView.Subviews.FirstOrDefault() is ISupportsResize view)
            {
                view.DoResizeWork(Frame);
            }
        }
    }
}
