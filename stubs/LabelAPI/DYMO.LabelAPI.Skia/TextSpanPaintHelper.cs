// Stand-in for the label engine's Skia text paints (see stubs/README.md).
using System.Runtime.CompilerServices;
using SkiaSharp;

namespace DYMO.LabelAPI.Skia
{
    /// <summary>
    /// Skia paints of text spans, and text measured with them. A Skia paint holds no font, so the
    /// font of each paint made here is kept beside it.
    /// </summary>
    public static class TextSpanPaintHelper
    {
        private static readonly ConditionalWeakTable<SKPaint, SKFont> Fonts = new ConditionalWeakTable<SKPaint, SKFont>();

        /// <summary>A paint of the span's font family and style at the size given, in pixels.</summary>
        public static SKPaint GetFontPaint(this TextSpan span, float fontSize, bool isAntialias)
        {
            FontInfo font = span.FontInformation;
            var style = new SKFontStyle(font.IsBold ? SKFontStyleWeight.Bold : SKFontStyleWeight.Normal, SKFontStyleWidth.Normal, font.IsItalic ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright);
            var paint = new SKPaint { IsAntialias = isAntialias };
            Fonts.Add(paint, new SKFont(SKTypeface.FromFamilyName(font.FontName, style), fontSize));
            return paint;
        }

        /// <summary>
        /// The width of the text in the paint's font (the default font for other paints); bounds
        /// gets the box the text's ink covers.
        /// </summary>
        public static float MeasureTextExt(this SKPaint paint, string text, ref SKRect bounds)
        {
            SKFont font = Fonts.TryGetValue(paint, out SKFont kept) ? kept : new SKFont();
            return font.MeasureText(text, out bounds, paint);
        }
    }
}
