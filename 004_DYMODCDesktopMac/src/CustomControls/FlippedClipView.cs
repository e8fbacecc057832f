using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    // this class was created to fix view position when scroll view scrolled to top
    // see https://developer.apple.com/library/archive/qa/qa1573/_index.html
    [Register("FlippedClipView")]
    public class FlippedClipView : NSClipView
    {
        public FlippedClipView()
          : base()
        {
        }

        public FlippedClipView(NativeHandle handle) : base(handle) { }

        [Export("initWithFrame:")]
        public FlippedClipView(CGRect frameRect) : base(frameRect)
        { }

        public override bool IsFlipped => true;
    }
}
