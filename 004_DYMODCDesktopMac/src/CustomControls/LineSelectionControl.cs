/*
 * Shows one small Skia preview per ELineType value in a grid of three per row and keeps the chosen
 * type as the control's selection. Each preview reports single and double clicks. A single click
 * sets SelectedLineType, which raises SelectedLineTypeChanged only on a real change and then
 * re-applies the highlight border. A double click is passed on as DoubleClickLine.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using DYMO.Application.Mac.Styles;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Skia;
using Foundation;
using ObjCRuntime;
using SkiaSharp;
using SkiaSharp.Views.Mac;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    [Register("LineSelectionControl")]
    public class LineSelectionControl : AppKit.NSControl
    {
        private ELineType _selectedLineType;

        public event EventHandler SelectedLineTypeChanged;

        public event EventHandler DoubleClickLine;
        private Dictionary<ELineType, AppKit.NSView> LinesDictionary { get; set; }

        public LineSelectionControl() {
            LocalInitialize();
        }
        public LineSelectionControl(NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public LineSelectionControl(NSCoder coder) : base(coder)
        {
            LocalInitialize();
        }

        void LocalInitialize()
        {
            // Tiles are 65x65 with 10 points between them, starting at x 1 and 75 below the
            // frame's height. After every third tile, x resets and y drops by 75, so the fourth
            // value sits at (1, Height - 150).
            int counter = 0;
            var x = new nfloat(1.0f);
            var y = Frame.Height - 75;
            var imbW = new nfloat (65f);
            var imgH = new nfloat (65f);
            var paddingBtwImgs = new nfloat (10f);
            

            // The dictionary check means the tiles are built once per instance.
            if (LinesDictionary == null)
            {
                LinesDictionary = new Dictionary<ELineType, AppKit.NSView>();

                foreach (var line in (ELineType[])System.Enum.GetValues(typeof(ELineType)))
                {
                    var imgFrame = new CGRect(new CGPoint(x, y), new CGSize(imbW, imgH));
                    var lineIMG = new LineImageView(line, imgFrame);
                    lineIMG.Clicked += ImgVWClicked;
                    lineIMG.DoubleClicked += ImgVWDoubleClicked;
                    AddSubview(lineIMG);
                    LinesDictionary.Add(line, lineIMG);
                    x = x + imbW + paddingBtwImgs;

                    ++counter;
                    if (counter % 3 == 0)
                    {
                        //next line
                        x = new nfloat(1.0);
                        y = y - imgH - paddingBtwImgs;
                    }
                }
            }
        }

        private void ImgVWClicked(object sender, EventArgs e)
        {
            var imgVW = sender as LineImageView;
            SelectedLineType = imgVW.LineTypeofView;
        }

        private void ImgVWDoubleClicked(object sender, EventArgs e)
        {
            DoubleClickLine?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Updates every tile's border: 2 points in the accent colour for the selected type, and
        /// none for the others.
        /// </summary>
        private void UpdateLineSelected()
        {
            foreach (var pair in LinesDictionary)
            {
                if (pair.Key == SelectedLineType)
                {
                    pair.Value.Layer.BorderColor = UIColors.DYMOColor.CGColor;
                    pair.Value.Layer.BorderWidth = 2;
                }
                else
                {
                    pair.Value.Layer.BorderWidth = 0;
                }
            }
        }

        public ELineType SelectedLineType
        {
            get => _selectedLineType;
            set
            {
                // The highlight below runs even when the value is unchanged, so assigning the same
                // type re-applies the borders without raising the event.
                if (!value.Equals(_selectedLineType))
                {
                    _selectedLineType = value;
                    SelectedLineTypeChanged?.Invoke(this, EventArgs.Empty);
                }

                //Highlight it
                UpdateLineSelected();
                
              
            }
        }
    }

    /// <summary>
    /// Draws one line type inside its frame, inset by PADDING on each side, and turns mouse clicks
    /// into Clicked or DoubleClicked.
    /// </summary>
    public class LineImageView : SKCanvasView
    {
        public event EventHandler Clicked;

        public event EventHandler DoubleClicked;

        private const int PADDING = 5;

        public LineImageView(ELineType line, CGRect frame) : base(frame)
        {
            LineTypeofView = line;
            // The backing layer carries the corner radius here and the selection border set by
            // LineSelectionControl.
            WantsLayer = true;
            Layer.CornerRadius = 5;
            IgnorePixelScaling = true;
        }


        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);
            e.Surface.Canvas.Clear(SKColors.Transparent);
            IDrawingContext drawingContext = SkiaDrawingContextFactory.CreateDrawingContext(e.Surface.Canvas, new Resolution(), isShadow: false);
            // Frame minus 10 leaves 5 points on each side, matching the 5-point translation below.
            DYMOSize size = new DYMOSize((float)Frame.Width - 10, (float)Frame.Height - 10);
            var dYMOSolidColorBrush = new DYMOSolidColorBrush();
            float thickness = 1.5f;
            LineDrawingParameters parameters = new LineDrawingParameters(LineTypeofView, dYMOSolidColorBrush, thickness, size, EDashPattern.Solid);
            drawingContext.Translate(PADDING, PADDING);
            drawingContext.DrawLine(parameters);

        }
        public override void MouseDown(AppKit.NSEvent theEvent)
        {
            // A double click arrives as two events, so Clicked fires on the first and
            // DoubleClicked on the second.
            if (theEvent.ClickCount == 1)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }

            if (theEvent.ClickCount == 2)
            {
                DoubleClicked?.Invoke(this, EventArgs.Empty);
            }
        }

        public ELineType LineTypeofView { get; set; }

    }
}
