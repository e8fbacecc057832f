/*
 * Bar progress indicator drawn by hand: a rounded background track with a rounded fill whose width
 * is proportional to DoubleValue/MaxValue. In indeterminate mode the whole track is filled. The
 * colours, the track height and the corner radius can be set as properties.
 */
using AppKit;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DymoProgressIndicator")]
    public class DymoProgressIndicator: NSProgressIndicator
    {
        public NSColor FillColor { get; set; } = UIColors.TextColor;
        public NSColor BackgroundColor { get; set; } = UIColors.Disabled;
        public float Height { get; set; } = 4;
        public float CornerRadius { get; set; } = 5;

        public DymoProgressIndicator(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public DymoProgressIndicator(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public DymoProgressIndicator(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }
        
        private void Initialize()
        {
            ClipsToBounds = true;
            Style = NSProgressIndicatorStyle.Bar;
            Bezeled = false;
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // A dirty rect at most Height tall is used as it is. Otherwise a band Height tall is
            // centred on it: a 20-high rect with Height 4 gives a band starting 2 below its
            // middle.
            CGRect frame = dirtyRect.Height <= Height ? dirtyRect : 
                new CGRect(dirtyRect.Left, dirtyRect.GetMidY() - (Height / 2.0), dirtyRect.Width, Height);

            var backgroundPath = NSBezierPath.FromRoundedRect(frame, CornerRadius, CornerRadius);
            BackgroundColor.SetFill();
            backgroundPath.Fill();

            // Indeterminate mode fills the whole band with a square-cornered rect and skips the
            // proportional fill.
            if (Indeterminate)
            {
                FillColor.SetFill();
                NSBezierPath.FillRect(frame);
                return;
            }

            // DoubleValue 25 of MaxValue 100 on a 200-wide band gives a fill 50 wide, starting at
            // the left edge.
            double width = frame.Width * (DoubleValue / MaxValue);
            var fillPath = NSBezierPath.FromRoundedRect(new CGRect(frame.X, frame.Y, width, frame.Height), 
                CornerRadius, CornerRadius);
            FillColor.SetFill();
            fillPath.Fill();
        }
    }
}
