/*
 * Draws a half-circle ring painted with a horizontal gradient, and can rotate the whole layer
 * forever to act as a busy spinner. LocalInitialize sets the defaults: radius 20, speed 0.3,
 * anchor at the centre, and a colour pair from the brand colour to the main UI colour. DrawRect
 * strokes the arc into a clip and fills it with the gradient. StartAnimation adds a layer rotation
 * only the first time it is called.
 */
using System;
using System.Linq;
using AppKit;
using CoreAnimation;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.Application.Mac.Styles;
using Foundation;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("DYMOSpinner")]
    public class DYMOSpinner : NSView
    {
        public float Radius { get; set; }
        public float Speed { get; set; }
        public float AngleStart { get; set; }
        public float AngleEnd { get; set; }
        public CGPoint AnchorPoint { get; set; }
        public NSColor[] ColorGradientArray { get; set; }

        public DYMOSpinner(CGRect frame) : base(frame)
        {
            LocalInitialize();
        }

        public DYMOSpinner(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        public DYMOSpinner(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        /// <summary>
        /// Shared by all constructors; the layer must exist before StartAnimation adds an animation
        /// to it.
        /// </summary>
        private void LocalInitialize()
        {
            WantsLayer = true;
            Radius = 20;
            Speed = 0.3f;
            AngleStart = 0;
            AngleEnd = 270;
            AnchorPoint = new CGPoint(0.5, 0.5);

            ColorGradientArray = new NSColor[] { UIColors.DYMOColor, UIColors.UIMain };
        }

        /// <summary>
        /// Set once the rotation is added, so repeated StartAnimation calls do not stack
        /// animations.
        /// </summary>
        private bool _started = false;

        public void StartAnimation()
        {
            if (!_started)
            {
                // Rotates from 0 to -2π, one full turn, repeating without end. Speed scales how
                // fast the animation's time runs.
                var anim = new CABasicAnimation
                {
                    KeyPath = "transform.rotation",
                    From = NSObject.FromObject(0.0f),
                    To = NSObject.FromObject(-2 * Math.PI),
                    RepeatCount = float.PositiveInfinity,
                    Speed = Speed
                };
                Layer.AddAnimation(anim, "rotation");
                _started = true;
            }
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Rotation pivots on the layer's anchor point, so the default (0.5, 0.5) turns the
            // ring about its centre.
            this.SetAnchorPoint(AnchorPoint);

            //Arc path
            
            var path = new NSBezierPath();
            // Arc from 0 to 180 degrees around the centre of Bounds with radius Radius, which
            // gives half a circle.
            path.AppendPathWithArc(new CGPoint(Bounds.Width / 2, Bounds.Height / 2), Radius, 0,
                180, true);

            var CGColorsArray = ColorGradientArray.Select(s => s.CGColor).ToArray();

            var gradient = new CGGradient(null, CGColorsArray);
            
            var context = NSGraphicsContext.CurrentContext;
            // Set before SaveState, so the 6-point width is in effect when the path is turned into
            // its stroked outline.
            context.CGContext.SetLineWidth(6);
            context.CGContext.SaveState();
            context.CGContext.AddPath(BezierPathToCGPath(path));
            // The arc becomes a 6-wide ring outline and then the clip, so the gradient paints only
            // the ring.
            context.CGContext.ReplacePathWithStrokedPath();
            context.CGContext.Clip();
            
            // The gradient runs left to right across the frame width, from the first colour to the
            // last.
            context.CGContext.DrawLinearGradient(gradient, new CGPoint(0, 0), new CGPoint(Frame.Width, 0), CGGradientDrawingOptions.None);
            
            context.CGContext.RestoreState();
        }
        
        /// <summary>
        /// Copies an NSBezierPath into a CGPath element by element. MoveTo and LineTo use one
        /// point, CurveTo uses the two control points and the end point, and any other kind of
        /// element is skipped.
        /// </summary>
        public CGPath BezierPathToCGPath(NSBezierPath nsPath)
        {
            var cgPath = new CGPath();
            CGPoint[] points = null;

            var count = nsPath.ElementCount;

            for (int i = 0; i < count; i++)
            {
                NSBezierPathElement type = nsPath.ElementAt(i, out points);
                
                switch (type)
                {
                    case NSBezierPathElement.MoveTo:
                        cgPath.MoveToPoint(points[0]);
                        break;
                    case NSBezierPathElement.LineTo:
                        cgPath.AddLineToPoint(points[0]);
                        break;
                    case NSBezierPathElement.CurveTo:
                        cgPath.AddCurveToPoint(points[0], points[1], points[2]);
                        break;
                    case NSBezierPathElement.ClosePath:
                        cgPath.CloseSubpath();
                        break;
                    default:
                        break;
                }                
            }

            return cgPath;
        }
    }
}
