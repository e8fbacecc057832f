/*
 * Fills a combo box with every EDashPattern value, each shown as a DashPatternView that paints a
 * horizontal sample line in that pattern through the Skia drawing context, so menu entries preview
 * the pattern rather than naming it.
 */
using System.Linq;
using AppKit;
using CoreGraphics;
using DYMO.LabelAPI.Skia;
using DYMO.LabelAPI;
using SkiaSharp.Views.Mac;
using System;

namespace DYMO.DCDesktop.Mac.CustomControls
{
	[Foundation.Register("DashPatternComboBox")]
	public class DashPatternComboBox : GenericComboBox<EDashPattern>
	{
		public DashPatternComboBox(CGRect rect) : base(rect)
		{
			LocalIntialize();
		}

		public DashPatternComboBox(ObjCRuntime.NativeHandle handle) : base(handle)
		{
			LocalIntialize();
		}

		//Called when created from unmanaged code
		[Foundation.Export("initWithCoder:")]
		public DashPatternComboBox(Foundation.NSCoder coder) : base(coder)
		{
			LocalIntialize();
		}

		void LocalIntialize()
		{
			var dashPatterns = Enum.GetValues(typeof(EDashPattern)).OfType<EDashPattern>();
			SetDataSource(GenerateDashPatternView, dashPatterns);
		}

		NSView GenerateDashPatternView(EDashPattern dashPattern)
		{
			return new DashPatternView
			{
				DashPattern = dashPattern
			};
		}
	}

	public class DashPatternView : SKCanvasView
    {
		public EDashPattern DashPattern { get; set; }

		public DashPatternView()
		{
			// Makes the canvas use view points instead of backing pixels, so the Frame size handed
			// to the line matches the canvas coordinates on high-density screens.
			IgnorePixelScaling = true;
		}

		protected override void OnPaintSurface(SKPaintSurfaceEventArgs e)
		{
			base.OnPaintSurface(e);

			DYMO.LabelAPI.Resolution resolution = new DYMO.LabelAPI.Resolution();
			// Clears the surface so only this pass's line appears.
			e.Surface.Canvas.Clear();
			DYMO.LabelAPI.Interfaces.IDrawingContext context = SkiaDrawingContextFactory.CreateDrawingContext(e.Surface.Canvas, resolution, true, false);
			DYMOSize size = new DYMOSize((float)Frame.Width, (float)Frame.Height);
			DYMOSolidColorBrush brush = new DYMOSolidColorBrush();
			LineDrawingParameters lineDrawingParameter = new LineDrawingParameters(ELineType.HorizontalLine, brush, 3, size, DashPattern);
			context.DrawLine(lineDrawingParameter);
		}
	}
}
