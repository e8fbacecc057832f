/*
 * Renders a single label object on a SkiaSharp canvas view and repaints it whenever the object
 * changes. Assigning LabelObject hooks its ContentChanged and layout OnSizeChanged events to
 * Refresh. For barcodes, assignment also updates the resolution hint immediately and again on each
 * PrinterChangedEvent. OnPaintSurface clears the canvas, scales it by ScaleFactor and renders the
 * object with a drawing context bound to that canvas.
 */
using System;
using CoreGraphics;
using SkiaSharp.Views.Mac;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using ObjCRuntime;
using DYMO.LabelAPI.Skia;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.CrossPlatform.Services.Interfaces;
using DYMO.CrossPlatform.Services.ServiceImplementations.EventService;
using DYMO.CrossPlatform.Services.Events;
using DYMO.CrossPlatform.Services;

namespace DYMO.DCDesktop.Mac.CustomControls.LabelEditControl
{
	public class SkiaLabelObject : SKCanvasView
	{
		#region Private Variables

		ILabelObject _labelObject;
		RenderInfo _renderInfo;

		IResolution _resolution;
		float _scaleFactor = 1f;

		#endregion


		#region Constructors
		public SkiaLabelObject () : base ()
		{
			Initialize ();
		}


		public SkiaLabelObject (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		public SkiaLabelObject (CGRect frameRect) : base (frameRect)
		{
			Initialize ();
		}
		#endregion


		#region Methods
		void Initialize ()
		{
			IgnorePixelScaling = true;
		}
		#endregion


		#region SKCanvasView

		protected override void OnPaintSurface (SKPaintSurfaceEventArgs e)
		{
			base.OnPaintSurface (e);

			e.Surface.Canvas.Clear ();
			e.Surface.Canvas.Scale (ScaleFactor);

			if (LabelObject != null) {

				var drawingContext = SkiaDrawingContextFactory.CreateDrawingContext (
						e.Surface.Canvas,
						Resolution, true, true
				);

				var renderer = LabelFactory.CreateRenderer (Resolution);
				// Each paint renders with a new RenderInfo that wraps this canvas's drawing
				// context.
				renderer.Render (LabelObject, new RenderInfo (drawingContext));
			}
		}

		#endregion


		#region Properties

		public ILabelObject LabelObject {
			get { return _labelObject; }
			set {
				// The value must be non-null, because its events are subscribed to immediately.
				_labelObject = value;
				_labelObject.ContentChanged +=	(object o, LabelObjectContentChangedEventArgs a) => {Refresh();};
				_labelObject.Layout.OnSizeChanged += (object o, ObjectLayoutChangedEventArgs a) => {Refresh();};
				if (_labelObject is IBarcodeObject) {
					BarcodeHelper.UpdateResolutionHint(_labelObject, null);
					// The subscription is tagged with nameof(LabelObject) under the default event
					// type, so OnCurrentPrinterChanged re-applies the hint after a printer change.
					ServiceLocator.Instance.CreateServiceFromInterface<IDYMOEventService>().Value.GetEvent<PrinterChangedEvent>().Subscribe(OnCurrentPrinterChanged, EDYMOEventType.Default, nameof(LabelObject));
				}
			}
		}

		public float ScaleFactor {
			get { return _scaleFactor; }
			set {
				_scaleFactor = value;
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
					_renderInfo = new RenderInfo (null, true, false);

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
		private void OnCurrentPrinterChanged(PrinterChange e)
		{
			// The type is checked again against the current object, since it may have been
			// replaced after subscribing.
			if (_labelObject is IBarcodeObject) {
				BarcodeHelper.UpdateResolutionHint(_labelObject, null);
			}
		}
		#endregion
	}
}
