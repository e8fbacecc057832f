/*
 * A borderless, untitled custom box that fills with the detail colour while the mouse is over it
 * and with the main colour otherwise. UpdateTrackingAreas keeps one tracking area matching the
 * current bounds. MouseEntered and MouseExited switch the fill through SetHighlighted.
 */
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;
using AppKit;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("HooverableView")]
    public class HooverableView : NSBox
    {
        private NSTrackingArea _trackingArea;

        public HooverableView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public HooverableView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        public HooverableView() : base()
        {
            Initialize();
        }

        protected void Initialize()
        {
            BoxType = NSBoxType.NSBoxCustom;
            BorderType = NSBorderType.NoBorder;
            TitlePosition = NSTitlePosition.NoTitle;
            // Zero margins let content fill the whole box.
            ContentViewMargins = new CGSize();

            SetHighlighted(false);
        }

        public void SetHighlighted(bool highlighted)
        {
            FillColor = highlighted ? UIColors.UIDetailColor : UIColors.UIMain;
        }

        public override void MouseEntered(NSEvent e)
        {
            base.MouseEntered(e);

            // Reacts only to events from the tracking area this view owns.
            if (e.TrackingArea.Owner == this)
            {
                SetHighlighted(true);
            }
        }

        public override void MouseExited(NSEvent e)
        {
            base.MouseExited(e);

            if (e.TrackingArea.Owner == this)
            {
                SetHighlighted(false);
            }
        }

        /// <summary>
        /// AppKit calls this when the view's geometry changes. The old area is removed and
        /// disposed, so exactly one area covering the new bounds stays installed. ActiveAlways
        /// keeps the hover effect working when the window is not key.
        /// </summary>
        public override void UpdateTrackingAreas()
        {
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
                _trackingArea.Dispose();
            }

            _trackingArea = new NSTrackingArea(Bounds, (NSTrackingAreaOptions.ActiveAlways | NSTrackingAreaOptions.MouseEnteredAndExited), this, null);
            AddTrackingArea(_trackingArea);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_trackingArea != null)
                {
                    _trackingArea.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
