/*
 * Draws a label into a SkiaSharp canvas view, either scaled to fill the view or at a chosen scale
 * factor, centred and optionally mirrored. Setting Label moves the LabelChanged subscription to
 * the new label. Both the Label setter and that event refresh the barcode resolution hint, resize
 * the scroll content and mark the view for redraw. Scale-related setters drop the cached
 * RenderInfo so the next paint starts from a fresh one, and each paint creates a new renderer and
 * drawing context.
 */
using System;
using CoreGraphics;
using DYMO.Application.Mac.Helpers;
using DYMO.CrossPlatform.Services;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Skia;
using Foundation;
using ObjCRuntime;
using SkiaSharp.Views.Mac;

namespace DYMO.DCDesktop.Mac.CustomControls
{

    [Register("LabelViewerControl")]
    public class LabelViewerControl : SKCanvasView
    {
        ILabel<ILayoutManager> _label;
        double _scaleFactor = 1.0;
        bool _scaleToFit = true;
        bool _showShadow = true;
        bool _centerShadow;
        bool _isMirrored;

        CGSize _maxContentSize;
        RenderInfo _renderInfo;

        public LabelViewerControl()
        {
            Initialize();
        }


        public LabelViewerControl(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithFrame:")]
        public LabelViewerControl(CGRect frameRect) : base(frameRect)
        {
            Initialize();
        }

        void Initialize()
        {
            // CanvasSize is then in the view's points rather than device pixels, the same units as
            // the frame used elsewhere here.
            IgnorePixelScaling = true;
            UpdateShadow();
        }

        public ILabel<ILayoutManager> Label
        {
            get => _label;
            set
            {
                // Unsubscribing first keeps a replaced label from still triggering redraws of this
                // view.
                if (_label != null)
                {
                    _label.LabelChanged -= OnLabelChanged;
                }
                _label = value;
                if (_label != null)
                {
                    BarcodeHelper.UpdateResolutionHint(_label);
                    _label.LabelChanged += OnLabelChanged;
                }
                UpdateScrollView();
                Refresh();
            }
        }

        private void OnLabelChanged(object sender, EventArgs args)
        {
            BarcodeHelper.UpdateResolutionHint(_label);
            UpdateScrollView();
            Refresh();
        }

        /// <summary>
        /// Only ever shrinks the scale: the larger of the width and height ratios of natural size
        /// to MaxContentSize divides the factor when it is above 1. A zero max dimension counts as
        /// ratio 1. Example: natural 600x300 with max 400x400 gives ratios 1.5 and 0.75, so a
        /// factor of 1.0 becomes about 0.667.
        /// </summary>
        private void AdjustScaleFactor()
        {

            // With ScaleToFit on, this is the frame size, so the ratios compare the frame to the
            // max size.
            var naturalSize = IntrinsicContentSize;

            var widthRatio = 1.0;
            if (MaxContentSize.Width > 0)
            {
                widthRatio = naturalSize.Width / MaxContentSize.Width;
            }

            var heightRatio = 1.0;

            if (MaxContentSize.Height > 0)
            {
                heightRatio = naturalSize.Height / MaxContentSize.Height;
            }
            var greaterRatio = Math.Max(widthRatio, heightRatio);

            if (greaterRatio > 1.0)
            {
                _scaleFactor /= greaterRatio;
            }

        }

        public double ScaleFactor
        {
            get => _scaleFactor;

            set
            {
                // The value is adjusted right away, so the getter can return less than what was
                // set.
                _scaleFactor = value;
                AdjustScaleFactor();
                RenderInfo = null;
                Refresh();
            }
        }

        public bool ScaleToFit
        {
            get => _scaleToFit;

            set
            {
                _scaleToFit = value;
                RenderInfo = null;
                Refresh();
            }
        }

        public bool ShowShadow
        {
            get => _showShadow;


            set
            {
                _showShadow = value;
                UpdateShadow();
            }
        }

        public bool CenterShadow
        {
            get => _centerShadow;

            set
            {
                _centerShadow = value;
                UpdateShadow();
            }
        }

        public bool IsMirrored
        {
            get => _isMirrored;

            set
            {
                _isMirrored = value;
                Refresh();
            }
        }

        public CGSize MaxContentSize
        {
            get => _maxContentSize;

            set
            {
                _maxContentSize = value;

                AdjustScaleFactor();

                RenderInfo = null;
                Refresh();
            }
        }





        void UpdateShadow()
        {
            return;
        }

        void Refresh()
        {
            NeedsDisplay = true;
        }

        protected ILabelRenderer LabelRenderer
        {
            get
            {
                var result = LabelFactory.CreateRenderer(Resolution);
                result.Label = Label;
                return result;
            }
        }

        /// <summary>
        /// Created lazily; setting it to null makes the next paint start from a new instance.
        /// </summary>
        protected RenderInfo RenderInfo
        {
            get
            {
                if (_renderInfo == null)
                {
                    _renderInfo = new RenderInfo(null, true, false);
                }
                return _renderInfo;

            }


            set => _renderInfo = value;
        }
        protected IResolution Resolution => new Resolution();

        /// <summary>
        /// Empty without a label, the frame size when scaling to fit, and otherwise the label's
        /// size in points times ScaleFactor.
        /// </summary>
        public override CGSize IntrinsicContentSize
        {
            get
            {

                if (Label == null)
                {
                    return CGSize.Empty;
                }
                if (ScaleToFit)
                {
                    return Frame.Size;
                }
                return new CGSize(SizeOfLabel.Width * ScaleFactor, SizeOfLabel.Height * ScaleFactor);
            }
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            base.OnPaintSurface(e);

            if (Label == null)
            {
                return;
            }

            var size = SizeOfLabel;

            var scale = ScaleFactor;

            // Fit mode ignores ScaleFactor and takes the smaller ratio so the whole label fits.
            // Example: canvas 400x200 and label 200x50 give ratios 2 and 4, so scale 2, a 400x100
            // drawing, left margin 0 and top margin 50.
            if (ScaleToFit)
            {
                var widthScale = CanvasSize.Width / size.Width;
                var heightScale = CanvasSize.Height / size.Height;

                scale = Math.Min(widthScale, heightScale);

            }

            var scaledSize = new DYMOSize(size.Width * (float)scale, size.Height * (float)scale);
            var marginLeft = Math.Max(0, (CanvasSize.Width - scaledSize.Width) / 2.0f);
            var marginTop = Math.Max(0, (CanvasSize.Height - scaledSize.Height) / 2.0f);

            e.Surface.Canvas.Clear();
            e.Surface.Canvas.Save();
            // The flip is applied before the translation and scale, so the centred label is
            // mirrored about the canvas's vertical centre line.
            if (IsMirrored)
            {
                e.Surface.Canvas.Scale(-1, 1, CanvasSize.Width / 2, 0);
            }
            e.Surface.Canvas.Translate(marginLeft, marginTop);
            e.Surface.Canvas.Scale((float)scale);
            // The drawing context is replaced on every paint so it targets the current surface's
            // canvas.
            RenderInfo.DrawingContext = SkiaDrawingContextFactory.CreateDrawingContext(e.Surface.Canvas, Resolution);
            LabelRenderer.Render(Label, RenderInfo);
            e.Surface.Canvas.Restore();
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Drawing is skipped while the view is not in a window.
            if (Window != null)
            {
                base.DrawRect(dirtyRect);
            }
        }

        private DYMOSize SizeOfLabel => MacResolutionHelper.ToVirtualPointFromInch(Label.LabelSize, Resolution);

        public AppKit.NSScrollView ScrollView { get; set; }

        public ScrollContentView ScrollContentView { get; set; }
        private void UpdateScrollView()
        {
            if (ScrollView == null || ScrollContentView == null)
            {
                return;
            }
            // The content view is at least as wide as the scroll view and exactly as tall, so a
            // label wider than the visible area scrolls horizontally.
            ScrollContentView.SetFrameSize(new CoreGraphics.CGSize(Math.Max(IntrinsicContentSize.Width, ScrollView.Frame.Width), ScrollView.Frame.Height));

        }
    }

}
