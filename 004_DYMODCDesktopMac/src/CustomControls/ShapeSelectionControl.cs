/*
 * Lays out one ShapeImageView for each EShapeType value in a grid, three per row from the top
 * down, and tracks which shape is selected. A single click on a view goes through ImgVWClicked
 * into SelectedShapeType. Its setter raises SelectedShapeTypeChanged only on a real change, but it
 * redraws the selection borders through UpdateShapeSelected on every assignment. A double click is
 * forwarded as DoubleClickShape with no shape information. Each ShapeImageView paints its own
 * outline through the LabelAPI drawing context on a Skia canvas.
 */
using System;
using Foundation;
using AppKit;
using System.Collections.Generic;
using DYMO.Application.Mac.Styles;
using DYMO.LabelAPI;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    /// <summary>
    /// Control for selecting shape type
    /// </summary>
    [Register("ShapeSelectionControl")]
    public class ShapeSelectionControl: NSControl
    {
        private EShapeType _selectedShapeType;

        public event EventHandler SelectedShapeTypeChanged;

        public event EventHandler DoubleClickShape;

        /// <summary>
        /// Maps each shape to its view, so UpdateShapeSelected can set borders by key. It is filled
        /// once, in LocalInitialize.
        /// </summary>
        private Dictionary<EShapeType, NSView> ShapesDictionary
        {
            get;
            set;
        }        

        public ShapeSelectionControl() 
        {
            LocalInitialize();
        }

        public ShapeSelectionControl(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            LocalInitialize();
        }

        [Export("initWithCoder:")]
        public ShapeSelectionControl(NSCoder coder)
            : base(coder)
        {
            LocalInitialize();
        }

        private void LocalInitialize()
        {
            
            int rowIndex = 0;
            // Cells are 65 by 65 with a gap of 10. The first row's origin y is Frame.Height - 75,
            // which is Frame.Height minus the cell height minus the gap, measured from AppKit's
            // bottom-left origin.
            nfloat xcordinate = 1, ycordinate = Frame.Height - 75, width = 65, height = 65, hPadding = 10;
            // The null guard means the views are created and added only on the first call.
            if (ShapesDictionary == null)
            {
                ShapesDictionary = new Dictionary<EShapeType, NSView>();
                foreach (EShapeType shape in Enum.GetValues(typeof(EShapeType)))
                {
                    CoreGraphics.CGRect frame = new CoreGraphics.CGRect(new CoreGraphics.CGPoint(xcordinate, ycordinate), new CoreGraphics.CGSize(width, height));

                    ShapeImageView imgVW = new ShapeImageView(shape, frame);
                    imgVW.Clicked += ImgVWClicked;
                    imgVW.DoubleClicked += ImgVWDoubleClicked;
                    AddSubview(imgVW);
                    ShapesDictionary.Add(shape, imgVW);
                

                    // Worked example: the first three shapes get x = 1, 76 and 151. After the
                    // third, rowIndex is 3, so x goes back to 1 and y drops by 75 for the next
                    // row.
                    xcordinate = xcordinate + width + hPadding;
                    rowIndex++;

                    if (rowIndex % 3 == 0)
                    {
                        xcordinate = 1;
                        ycordinate = ycordinate - height - hPadding;
                    }
                }
            }
       
        }

        private void ImgVWClicked(object sender, EventArgs e)
        {
            // The handler is subscribed only on ShapeImageView instances, so the cast is expected
            // to succeed.
            ShapeImageView view = sender as ShapeImageView;
            SelectedShapeType = view.ShapeTypeofView;
        }

        private void ImgVWDoubleClicked(object sender, EventArgs e)
        {
            // This carries no shape. Listeners read SelectedShapeType, which the first mouse down
            // of the double click (ClickCount 1) has already set.
            DoubleClickShape?.Invoke(this, EventArgs.Empty);
        }

        private void UpdateShapeSelected()
        {
            foreach(KeyValuePair<EShapeType, NSView> shapeView in ShapesDictionary )
            {
                // Layer is available because every ShapeImageView sets WantsLayer in its
                // constructor.
                if (shapeView.Key == SelectedShapeType)
                {
                    shapeView.Value.Layer.BorderColor = UIColors.DYMOColor.CGColor;
                    shapeView.Value.Layer.BorderWidth = 2;
                }
                else
                {
                    shapeView.Value.Layer.BorderWidth = 0;
                }
            }
        }

        /// <summary>
        /// It starts at the enum's default value, and no border is shown until the property is
        /// first assigned.
        /// </summary>
        public EShapeType SelectedShapeType
        {
            get
            {
                return _selectedShapeType;
            }
            set
            {
                if (!value.Equals(_selectedShapeType))
                {
                    _selectedShapeType = value;
                    SelectedShapeTypeChanged?.Invoke(this, EventArgs.Empty);
                }
                // This runs even when the value is unchanged, so assigning the same shape again
                // still repaints the borders without raising the event.
                UpdateShapeSelected();

            }
        }
    }

    /// <summary>
    /// Shape image view
    /// </summary>
    public class ShapeImageView: SkiaSharp.Views.Mac.SKCanvasView
    { 
        public event EventHandler Clicked;

        public event EventHandler DoubleClicked;

        /// <summary>
        /// Inset in points on each side. A 65-point view gives a 55-by-55 drawing area, shifted by
        /// 5 through ctx.Translate.
        /// </summary>
        private const int PADDING = 5;

        public EShapeType ShapeTypeofView { get; set; }

        public ShapeImageView(EShapeType shape, CoreGraphics.CGRect frame): base(frame)
        {
            ShapeTypeofView = shape;

            WantsLayer = true;
            Layer.CornerRadius = 5;

            // Makes the canvas work in view points rather than backing pixels, so the sizes taken
            // from Frame match the canvas units.
            IgnorePixelScaling = true;
            Layer.BackgroundColor = UIColors.Transparent.CGColor;

        }
        protected override void OnPaintSurface(SkiaSharp.Views.Mac.SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            // Clearing to transparent leaves only the stroked outline over the layer's transparent
            // background.
            e.Surface.Canvas.Clear(SkiaSharp.SKColors.Transparent);

            LabelAPI.Interfaces.IDrawingContext ctx = LabelAPI.Skia.SkiaDrawingContextFactory.CreateDrawingContext(e.Surface.Canvas, new LabelAPI.Resolution(), true, false);

            // The shape is fitted to the frame minus PADDING on both sides, with the given stroke
            // brush and a fixed border thickness of 1.5.
            DYMOSize size = new DYMOSize((float)Frame.Width - (2 * PADDING), (float)Frame.Height - (2 * PADDING));
            DYMOSolidColorBrush StrokeBrush = new DYMOSolidColorBrush();
            float defShapeBorderThickness = 1.5f;
            ShapeDrawingParameters drawingParams = new ShapeDrawingParameters(ShapeTypeofView, Brushes.Transparent, StrokeBrush, defShapeBorderThickness, size);
            ctx.Translate(PADDING, PADDING);
            ctx.DrawShape(drawingParams);

        }

        public override void MouseDown(NSEvent theEvent)
        {
            // Only click counts 1 and 2 raise events; a third rapid click raises nothing. The base
            // handler is not called.
            if (theEvent.ClickCount == 1)
            {
                Clicked?.Invoke(this, EventArgs.Empty);
            }
            if (theEvent.ClickCount == 2)
            {
                DoubleClicked?.Invoke(this, EventArgs.Empty);
            }
            
        }
    }
}
