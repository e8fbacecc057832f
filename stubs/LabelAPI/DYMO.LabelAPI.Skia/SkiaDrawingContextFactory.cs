// Stand-in for the label engine's SkiaDrawingContextFactory: drawing contexts over a Skia canvas.
using DYMO.LabelAPI.Interfaces;
using SkiaSharp;

namespace DYMO.LabelAPI.Skia
{
    public static class SkiaDrawingContextFactory
    {
        /// <param name="antiAlias">Callers pass these drawing options; the blank renderer uses none.</param>
        public static IDrawingContext CreateDrawingContext(SKCanvas canvas, IResolution resolution, bool antiAlias = true, bool isShadow = false)
        {
            return new SkiaDrawingContext(canvas);
        }
    }
}
