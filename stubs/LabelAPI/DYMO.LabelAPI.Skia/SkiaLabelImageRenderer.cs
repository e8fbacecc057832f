// Stand-in for the label engine's Skia label renderer: a blank white PNG of the label's size, through SkiaSharp.
using System;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI.Interfaces;
using SkiaSharp;

namespace DYMO.LabelAPI.Skia
{
    [DYMOExport(typeof(ILabelImageRenderer), true)]
    public class SkiaLabelImageRenderer : ILabelImageRenderer
    {
        /// <summary>
        /// The label's size (in inches) at the resolution's dots per inch, at least one pixel
        /// each way, rendered by the label renderer onto a white bitmap.
        /// </summary>
        public byte[] RenderPng(ILabel<ILayoutManager> label, IResolution resolution)
        {
            int width = Math.Max(1, (int)Math.Round(label.LabelSize.Width * resolution.DPI));
            int height = Math.Max(1, (int)Math.Round(label.LabelSize.Height * resolution.DPI));
            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                new LabelRenderer().Render(label, new RenderInfo(SkiaDrawingContextFactory.CreateDrawingContext(canvas, resolution), true, true));
                using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                    return png.ToArray();
            }
        }
    }
}
