/*
 * Horizontal gradient strip between two colours, with a ring marker showing where the selected
 * colour falls. A click or drag maps the pointer's x position to a fraction from 0 to 1, turns it
 * into a colour with ColorUtility, moves the ring and raises ColorSelectionChanged. Assigning
 * ColorSelected in code only moves the ring. ColorStart and ColorEnd update the two-colour array
 * that DrawRect paints and request a repaint.
 */
using DYMO.Application.Mac.Styles;
using DYMO.DCDesktop.Mac.DYMOEvents;
using DYMO.LabelAPI;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System;
using Color = AppKit.NSColor;
using AppKit;
using System.Runtime.InteropServices;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("GradientColorControl")]
    public class GradientColorControl : MouseViewTrackingArea
    {
        private DYMOColor _colorSelected;
        private DYMOColor _colorStart;
        private DYMOColor _colorEnd;

        /// <summary>
        /// MousePushed limits drag updates to drags that began with a press in this view;
        /// IsDragging only affects the cursor.
        /// </summary>
        bool MousePushed;
        bool IsDragging;

        /// <summary>
        /// Gradient stops at locations 0 and 1; the ColorStart and ColorEnd setters write into it,
        /// so it must exist before they run.
        /// </summary>
        private Color[] ColorsArray;
        private NSView circle;

        /// <summary>
        /// Raised after a click or drag, not when ColorSelected is assigned in code.
        /// </summary>
        public EventHandler ColorSelectionChanged;

        public DYMOColor ColorSelected
        {
            get { return _colorSelected; }
            set {
                _colorSelected = value;
                SetCirclePosition(ColorSelected);
            }
        }

        public DYMOColor ColorStart
        {
            get { return _colorStart; }
            set
            {
                _colorStart = value;
                ColorsArray[0] = Color.FromCalibratedRgba(_colorStart.R, _colorStart.G, _colorStart.B, _colorStart.A);
                SetNeedsDisplay();
            }
        }

        public DYMOColor ColorEnd
        {
            get { return _colorEnd; }
            set
            {
                _colorEnd = value;
                ColorsArray[1] = Color.FromCalibratedRgba(_colorEnd.R, _colorEnd.G, _colorEnd.B, _colorEnd.A);
                SetNeedsDisplay();
            }
        }
        /// <summary>
        /// Range that ColorSelectionControl reads to filter swatch colours; nothing in this class
        /// reads it.
        /// </summary>
        public float Maximum { get; set; }
        public float Minimum { get; set; }

        #region Constructors

        public GradientColorControl(CGRect frame , DYMOColor startColor, DYMOColor endColor) : base(frame)
        {
            // Created first because the ColorStart and ColorEnd setters below index into it; those
            // setters then rewrite both entries from the given colours.
            this.ColorsArray = new Color[] {
                Color.FromCalibratedRgba(startColor.R, startColor.G, startColor.B, startColor.A),
                Color.FromCalibratedRgba(endColor.R, endColor.G, endColor.B, startColor.A)};

            this.ColorStart = startColor;
            this.ColorEnd = endColor;

            LocalInitialize();
        }

        public GradientColorControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        public GradientColorControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        #endregion

        private void LocalInitialize()
        {
            WantsLayer = true;
            Layer.BorderColor = UIColors.BorderBrush.CGColor;
            Layer.BorderWidth = 1;
            // The ring marker, kept vertically centred and moved horizontally by
            // SetCirclePosition.
            circle = new NSView(new CGRect(0, 0, 10, 10));
            circle.WantsLayer = true;
            circle.Layer.BorderWidth = 2;
            circle.Layer.BorderColor = Color.White.CGColor;
            circle.Layer.BackgroundColor = Color.Clear.CGColor;
            circle.Layer.CornerRadius = 7;
            AddSubview(circle);
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            base.DrawRect(dirtyRect);
            // Angle 0 draws the start colour on the left through to the end colour on the right,
            // which matches the x-to-fraction mapping in SetClickPosition.
            NSGradient gradient = new NSGradient(ColorsArray, new double[] { 0, 1 }, NSColorSpace.GenericRGBColorSpace);
            gradient.DrawInRect(Bounds, 0);
        }

        #region Events

        public override void MouseDown(NSEvent theEvent)
        {
            base.MouseDown(theEvent);

            MousePushed = true;
            // Passing null converts LocationInWindow from window coordinates into this view's
            // coordinates.
            SetClickPosition(ConvertPointFromView(theEvent.LocationInWindow, null));

        }

        public override void MouseUp(NSEvent theEvent)
        {
            base.MouseUp(theEvent);

            NSCursor.ArrowCursor.Set();

            MousePushed = false;
            IsDragging = false;
        }

        public override NSDraggingSession BeginDraggingSession(NSDraggingItem[] items, NSEvent evnt, INSDraggingSource source)
        {
            IsDragging = true;
            return base.BeginDraggingSession(items, evnt, source);
        }

        public override void MouseDragged(NSEvent theEvent)
        {
            IsDragging = true;
            base.MouseDragged(theEvent);

            // Only drags that began with a press in this view move the selection.
            if (MousePushed)
            {
                SetClickPosition(ConvertPointFromView(theEvent.LocationInWindow, null));

            }

        }

        public override void CursorUpdate(NSEvent theEvent)
        {
            base.CursorUpdate(theEvent);

            if (MousePushed && IsDragging)
            {
                NSCursor.ClosedHandCursor.Set();
            }
        }
        #endregion

        #region Colors

        /// <summary>
        /// The fraction is x divided by width: on a 220-point strip a click at x 55 gives 0.25. The
        /// ring is first placed at the raw x, then the ColorSelected setter places it again from
        /// the colour's gradient value, and the event fires last.
        /// </summary>
        void SetClickPosition(CGPoint point)
        {
            float posX = (float)point.X;
            float fcolor = (float)(point.X / Bounds.Width);
            SetCirclePosition(posX);

            //Set current Color
            ColorSelected = ColorFromFloat(fcolor);

            //Event on color changed
            if (ColorSelectionChanged != null)
                ColorSelectionChanged(this, EventArgs.Empty);
        }

        void SetCirclePosition(DYMOColor color)
        {
            float fvalue = FloatFromColor(color);
            float posX = (float)Bounds.Width * fvalue;
            SetCirclePosition(posX);
        }

        /// <summary>
        /// Centres the ring on posX and vertically, then clamps it inside the strip. On a 220 by 30
        /// strip the 10-point ring's origin y is 10. A posX of 0 gives -5, clamped to 0, and a posX
        /// of 220 gives 215, clamped to 210.
        /// </summary>
        void SetCirclePosition(float posX)
        {

            NFloat originX = posX - circle.Bounds.Width / 2;
            NFloat originY = (Bounds.Height - circle.Bounds.Height) / 2;

            //Check limmits
            originX = NMath.Min(NMath.Max(0, originX), Bounds.Width - circle.Bounds.Width);
            CGPoint origin = new CGPoint(originX, originY);

            circle.SetFrameOrigin(origin);
        }

        /// <summary>
        /// Clamps the fractions from pointer positions outside the strip, below 0 or above 1,
        /// before interpolating.
        /// </summary>
        private DYMOColor ColorFromFloat(float fcolor)
        {
            if (fcolor > 1)
            {
                fcolor = 1;
            }
            if (fcolor < 0)
            {
                fcolor = 0;
            }

            return ColorUtility.GetGradientColor(ColorStart, ColorEnd, fcolor);
        }

        private float FloatFromColor(DYMOColor color)
        {
            return ColorUtility.GetGradientValue(ColorStart, ColorEnd, color);
        }

        #endregion

    }
}
