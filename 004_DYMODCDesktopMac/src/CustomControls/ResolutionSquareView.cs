/*
 * Draws a square framed by a two-point outline, tinted with a translucent fill, and divided into a
 * four-by-four grid by one-point lines. All geometry comes from Bounds, so the drawing scales to
 * whatever size the view is given. Nothing is cached, and every redraw repaints the whole view.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;
using ObjCRuntime;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("ResolutionSquareView")]
    public class ResolutionSquareView : NSView
    {
        public ResolutionSquareView()
        {
        }

        public ResolutionSquareView(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithFrame:")]
        public ResolutionSquareView(CGRect frameRect) : base(frameRect)
        {
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);

            using (CGContext g = NSGraphicsContext.CurrentContext.CGContext)
            {
                g.SetStrokeColor(UIColors.Ocean.CGColor);
                // The rectangle is inset by 1 because a width-2 stroke is centred on its path; the
                // inset keeps the line within 0..2 of each edge instead of half of it falling
                // outside.
                g.StrokeRectWithWidth(new CGRect(1, 1, Bounds.Width - 2, Bounds.Height - 2), 2);

                // The fill uses alpha 0.2 and is drawn after the border, so it tints both the
                // interior and the border without hiding them.
                g.SetFillColor(NSColor.FromCalibratedRgba(0.0f, 0.488f, 0.597f, 0.2f).CGColor);
                g.FillRect(Bounds);

                g.SetFillColor(UIColors.DYMOColor.CGColor);
                // Horizontal lines sit at a quarter, a half and three quarters of the height; a
                // 200×100 view gets them at y = 25, 50 and 75.
                g.FillRect(new CGRect(0, Bounds.Height * 0.25f, Bounds.Width, 1));
                g.FillRect(new CGRect(0, Bounds.Height * 0.5f, Bounds.Width, 1));
                g.FillRect(new CGRect(0, Bounds.Height * 0.75f, Bounds.Width, 1));

                // Vertical lines use the same fractions of the width; for 200 wide that is x = 50,
                // 100 and 150.
                g.FillRect(new CGRect(Bounds.Width * 0.25f, 0, 1, Bounds.Height));
                g.FillRect(new CGRect(Bounds.Width * 0.5f, 0, 1, Bounds.Height));
                g.FillRect(new CGRect(Bounds.Width * 0.75f, 0, 1, Bounds.Height));
            }
        }
    }
}
