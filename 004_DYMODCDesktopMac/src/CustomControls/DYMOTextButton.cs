/*
 * Text label that behaves like a link. It shows a pointing-hand cursor while the mouse is over it
 * and runs Command when clicked.
 */
using System.Windows.Input;
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.Styles;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOTextButton")]
    public class DYMOTextButton : NSTextField
    {
        /// <summary>
        /// Run with a null parameter on mouse down. CanExecute is not checked.
        /// </summary>
        public ICommand Command { get; set; }
        
        public DYMOTextButton()
        {
            Initialize();
        }

        public DYMOTextButton(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }
        [Export("initWithFrame:")]
        public DYMOTextButton(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        private void Initialize()
        {
	        this.SetLabelStyle(NSTextFieldExtension.EStyles.SmallBody, UIColors.Transparent, UIColors.PositiveDark);

            // Covers Bounds as they are at construction time; it drives the cursor changes below.
            NSTrackingArea area = new NSTrackingArea(Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.ActiveAlways, this, null);
            
            AddTrackingArea(area);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            NSCursor.PointingHandCursor.Set();
        }

        public override void MouseExited(NSEvent theEvent)
        {
            NSCursor.ArrowCursor.Set();
        }

        /// <summary>
        /// The base handler is not called, so a click only runs the command.
        /// </summary>
        public override void MouseDown(NSEvent theEvent)
        {
            Command?.Execute(null);
        }
    }
}
