using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Text field cell that draws, edits and selects its text centred in the cell's height, so
    /// the caret lines up with the drawn text.
    /// </summary>
    public class VerticallyCenteredTextFieldCell : NSTextFieldCell
    {
        /// <summary>
        /// Example: a 30 high rect with a text height of 20 moves down by 5.
        /// </summary>
        private CGRect AdjustFrame(CGRect source)
        {
            var frame = base.TitleRectForBounds(source);
            var height = CellSizeForBounds(source).Height;
            frame.Y += (frame.Height - height) / 2f;
            return frame;
        }

        public override CGRect TitleRectForBounds(CGRect theRect)
        {
            return AdjustFrame(theRect);
        }

        public override void EditWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, NSEvent theEvent)
        {
            base.EditWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, theEvent);
        }

        public override void SelectWithFrame(CGRect aRect, NSView inView, NSText editor, NSObject delegateObject, nint selStart, nint selLength)
        {
            base.SelectWithFrame(AdjustFrame(aRect), inView, editor, delegateObject, selStart, selLength);
        }

        public override void DrawInteriorWithFrame(CGRect cellFrame, NSView inView)
        {
            base.DrawInteriorWithFrame(AdjustFrame(cellFrame), inView);
        }
    }
}
