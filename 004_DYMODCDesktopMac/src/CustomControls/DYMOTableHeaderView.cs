/*
 * Header view that uses the light Aqua appearance in every constructor, so the header looks the
 * same whatever the system appearance is.
 */
using AppKit;
using CoreGraphics;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOTableHeaderView")]
    public class DYMOTableHeaderView : NSTableHeaderView
    {
        [Export("initWithCoder:")]
        public DYMOTableHeaderView(NSCoder coder) : base(coder)
        {
            Initialize();
        }
		
        public DYMOTableHeaderView() 
        {
            Initialize();
        }

        public DYMOTableHeaderView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        public DYMOTableHeaderView(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        private void Initialize()
        {
            Appearance = NSAppearance.GetAppearance(NSAppearance.NameAqua);
        }
    }
}
