// Stand-in for SkiaSharp.Views.Mac's canvas view (see stubs/README.md): the view keeps its size;
// nothing draws here, so the surface is never painted.
using System;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace SkiaSharp.Views.Mac
{
	public class SKPaintSurfaceEventArgs : EventArgs
	{
		public SKPaintSurfaceEventArgs (SKSurface surface, SKImageInfo info)
		{
			Surface = surface;
			Info = info;
		}

		public SKSurface Surface { get; }

		public SKImageInfo Info { get; }
	}

	public class SKCanvasView : NSView
	{
		public SKCanvasView () { }

		public SKCanvasView (NativeHandle handle) : base (handle) { }

		public SKCanvasView (NSCoder coder) : base (coder) { }

		public SKCanvasView (CGRect frame) : base (frame) { }

		public bool IgnorePixelScaling { get; set; }

		/// <summary>The view's size in pixels: its bounds here, as no display scales them.</summary>
		public SKSize CanvasSize => new SKSize ((float) Bounds.Width, (float) Bounds.Height);

		/// <summary>Called when the view paints its surface, which it never does here.</summary>
		protected virtual void OnPaintSurface (SKPaintSurfaceEventArgs e) { }
	}
}
