using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.DYMOEvents
{
    /// <summary>
    /// A control that follows the mouse over its whole bounds: its tracking area is rebuilt
    /// whenever the bounds change, so MouseEntered and MouseExited reach the subclasses.
    /// </summary>
    public class MouseViewTrackingArea : NSControl
    {
        private NSTrackingArea _trackingArea;

        public MouseViewTrackingArea()
        {
        }

        public MouseViewTrackingArea(CGRect frame) : base(frame)
        {
        }

        public MouseViewTrackingArea(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public MouseViewTrackingArea(NSCoder coder) : base(coder)
        {
        }

        public override void UpdateTrackingAreas()
        {
            base.UpdateTrackingAreas();
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
            }
            _trackingArea = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways, this, null);
            AddTrackingArea(_trackingArea);
        }
    }
}
