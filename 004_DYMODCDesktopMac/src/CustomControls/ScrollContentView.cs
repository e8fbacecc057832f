/*
 * A container view for scroll content that uses a top-left origin and is positioned by Auto Layout
 * constraints rather than by autoresizing masks.
 */
using Foundation;
using AppKit;
using DYMO.Application.Mac.Styles;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.CrossPlatform.Common.MVVM.Binding;
using DYMO.LabelAPI;
using ObjCRuntime;


namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Register ("ScrollContentView")]
	public class ScrollContentView : NSView
	{
        // Called when created by the view designer
        public ScrollContentView(CGRect frame) : base(frame)
        {
            LocalInitialize ();
        }

        // Called when created from unmanaged code
        public ScrollContentView (NSCoder coder) : base (coder)
        {
            LocalInitialize ();
        }

        public ScrollContentView (NativeHandle handle) : base(handle)
        {
            LocalInitialize ();
        }

        void LocalInitialize ()
        {
            TranslatesAutoresizingMaskIntoConstraints = false;
        }

        /// <summary>
        /// Returning true puts the origin at the top-left with y growing downward, so subviews
        /// placed at y = 0 sit at the top.
        /// </summary>
        public override bool IsFlipped {
            get {
                return true;
            }
        }
	}
}
