/*
 * Renders a whole label onto a SkiaSharp canvas view at an adjustable zoom. Each paint clears the
 * canvas and scales it by ScaleFactor. If a Label is set, the paint then renders it through a
 * renderer and a Skia drawing context built on the lazily created Resolution. Changing ScaleFactor
 * discards the cached RenderInfo and requests a redraw, while setting Label alone does not trigger
 * a repaint.
 */
using CoreGraphics;
using SkiaSharp.Views.Mac;
using DYMO.Controls.AllPlatforms.LabelEditing.ViewModels;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Skia;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	public class SkiaLabelFrame : SKCanvasView
	{
		#region Private Variables

		ILabel<ILayoutManager> _label;
		RenderInfo _renderInfo;

		IResolution _resolution;
		float _scaleFactor = 1f;

		#endregion


		#region Constructors
		public SkiaLabelFrame (CGRect frameRect) : base (frameRect)
		{
			Initialize ();
		}
		#endregion


		#region Methods
		void Initialize ()
		{
			// Canvas units stay in view points rather than backing pixels, so ScaleFactor alone
			// sets the zoom.
			IgnorePixelScaling = true;
		}
		#endregion


		#region SKCanvasView

		protected override void OnPaintSurface (SKPaintSurfaceEventArgs e)
		{
			base.OnPaintSurface (e);

			e.Surface.Canvas.Clear ();
			e.Surface.Canvas.Scale (ScaleFactor);

			if (Label != null) {

				var drawingContext = SkiaDrawingContextFactory.CreateDrawingContext (
						e.Surface.Canvas,
						Resolution, true, true
				);

				var renderer = LabelFactory.CreateRenderer (Resolution);
				// The cached RenderInfo is reused across paints; only its DrawingContext is
				// swapped for the current canvas.
				RenderInfo.DrawingContext = drawingContext;
				renderer.Render (Label, RenderInfo);
			}
		}

		#endregion


		#region Properties

		public ILabel<ILayoutManager> Label {
			get { return _label; }
			set {
				_label = value;

			}
		}

		public float ScaleFactor {
			get { return _scaleFactor; }
			set {
				_scaleFactor = value;
				// Clearing the cache makes the next paint build a fresh RenderInfo.
				RenderInfo = null;
				Refresh ();
			}
		}
		#endregion

		void Refresh ()
		{
			NeedsDisplay = true;
		}

		#region Properties

		protected RenderInfo RenderInfo {
			get {
				if (_renderInfo == null) {
					_renderInfo = new RenderInfo (null, true, false, false);

				}
				return _renderInfo;
			}
			set { _renderInfo = value; }
		}

		protected IResolution Resolution {
			get {
				if (_resolution == null) {
					_resolution = new Resolution ();
				}
				return _resolution;
			}
		}
		#endregion
	}
}
