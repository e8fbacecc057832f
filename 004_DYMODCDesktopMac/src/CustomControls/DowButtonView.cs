/*
 * A Skia canvas view that paints a filled ellipse inset by PADDING on every side and raises
 * Clicked on single or double mouse presses. ShapeType and DayOfTheWeek are set by the constructor
 * and exposed as properties.
 */
using System;
using AppKit;
using CoreGraphics;
using DYMO.CrossPlatform.Common;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Skia;
using SkiaSharp.Views.Mac;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public class DowButtonView : SKCanvasView
    {
        private const int PADDING = 5;

        public DowButtonView(EShapeType shapeType, CGRect frame, EDayOfTheWeek dayOfTheWeek) : base(frame)
        {
            ShapeType = shapeType;
            DayOfTheWeek = dayOfTheWeek;
            WantsLayer = true;
            Layer.CornerRadius = 0;
            // With pixel scaling ignored, the canvas works in points, matching the Frame values
            // used for sizing.
            IgnorePixelScaling = true;
        }
        
        public event EventHandler Clicked;
        
        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            // Each paint starts from a transparent canvas, so nothing from the previous frame
            // remains.
            e.Surface.Canvas.Clear(SkiaSharp.SKColors.Transparent);
            
            var drawingContext = SkiaDrawingContextFactory.CreateDrawingContext(e.Surface.Canvas, new Resolution(), true, false);

            // A 40 by 40 frame gives a 30 by 30 ellipse, shifted 5 points from each edge by the
            // Translate call.
            var size = new DYMOSize((float) Frame.Width - 2 * PADDING, (float) Frame.Height - 2 * PADDING);
            var newFillColor = new DYMOSolidColorBrush();
            
            var shapeDrawingParameters = new ShapeDrawingParameters(EShapeType.Ellipse, Brushes.Transparent, newFillColor, 0, size, EDashPattern.Solid);

            drawingContext.Translate(PADDING, PADDING);
            drawingContext.DrawShape(shapeDrawingParameters);
        }

        public EShapeType ShapeType { get; set; }
        public EDayOfTheWeek DayOfTheWeek { get; set; }

        public override void MouseDown(NSEvent theEvent)
        {
            // Triple and higher click counts are ignored, and no base handling runs.
            if (theEvent.ClickCount == 1 || theEvent.ClickCount == 2)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
