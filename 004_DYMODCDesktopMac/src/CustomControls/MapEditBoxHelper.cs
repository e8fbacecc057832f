/*
 * Converts the label library's colour, brush, font and alignment types to and from their AppKit,
 * CoreGraphics and CoreText counterparts, and renders a text span into an NSImage with SkiaSharp.
 * Point and pixel conversions go through FontConvertResolution, which asks the service locator for
 * a screen DPI helper on every read. A font family provider is resolved once and cached in a
 * static field. It is used to check whether a font family is known and to choose a default family
 * from the keyboard input source or the current culture. ToFontInfo falls back to
 * GetDefaultFontInfoForInputLanguage when the NSFont's family is not among the provider's
 * families.
 */
using System;
using System.Globalization;
using AppKit;
using CoreGraphics;
using CoreText;
using DYMO.Application.Mac.Helpers;
using DYMO.CrossPlatform.Common;
using DYMO.CrossPlatform.Common.ServiceLocator;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;
using DYMO.LabelAPI.Skia;
using SkiaSharp;
using SkiaSharp.Views.Mac;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public static class MapEditBoxHelper
    {

        /// <summary>
        /// Shared by the transparent rounded background and by the rounding parameters passed to
        /// DrawText in ToImage.
        /// </summary>
        static readonly float DEFAULT_X_RADIUS = 20.0f;
        static readonly float DEFAULT_Y_RADIUS = 20.0f;

        static IFontFamilyProvider _iFontProvider;
        /// <summary>
        /// Resolved from the service locator on first read, then reused by ToFontInfo and
        /// GetDefaultFontInfoForInputLanguage.
        /// </summary>
        static IFontFamilyProvider IFontProvider
        {
            get
            {
                if (_iFontProvider == null)
                {
                    _iFontProvider = ServiceLocator.Instance.CreateTypeFromInterface<IFontFamilyProvider>();
                }
                return _iFontProvider;
            }
        }


        /// <summary>
        /// A new Resolution is built on each read from the current screen DPI and scale, so every
        /// call to this property queries the DPI helper again.
        /// </summary>
        public static IResolution FontConvertResolution
        {
            get
            {
                IScreenDPIHelper screenDpi = ServiceLocator.Instance.CreateTypeFromInterface<IScreenDPIHelper>();
                return new Resolution(screenDpi.GetScreenDPI(), screenDpi.GetScreenScale());
            }
        }

        /// <summary>
        /// Precondition: the brush must be a DYMOSolidColorBrush, because for any other type the
        /// as-cast gives null and reading Color then throws.
        /// </summary>
        public static CGColor ToCGColor(this IDYMOBrush dymoBrush)
        {
            DYMOSolidColorBrush brush = (dymoBrush as DYMOSolidColorBrush);
            return new CGColor(brush.Color.R, brush.Color.G, brush.Color.B, brush.Color.A);
        }

        public static CGColor ToCGColor(this DYMOColor color)
        {
            return new CGColor(color.R, color.G, color.B, color.A);
        }

        public static DYMOBrush ToDYMOBrush(this CGColor color)
        {
            // Reads the first three colour components as red, green and blue (or the first one as
            // grey when there are fewer than three), and takes alpha from Alpha.
            if (color.Components.Length < 3)
            {
                // For a grey colour with components {0.5, 1} and Alpha 1, this gives R = G = B =
                // 0.5 and A = 1.
                return new DYMOSolidColorBrush(new DYMOColor((float)color.Components[0], (float)color.Components[0], (float)color.Components[0], (float)color.Alpha));
            }
            return new DYMOSolidColorBrush(new DYMOColor((float)color.Components[0], (float)color.Components[1], (float)color.Components[2], (float)color.Alpha));
        }

        /// <summary>
        /// The constructor gets the pixel size truncated, so 12.7 becomes 12, but the trait
        /// variants are requested at the untruncated size. Italic and then bold are each applied
        /// only to that one trait bit, and when the family has no such variant the call returns
        /// null and the previous font is kept.
        /// </summary>
        public static CTFont ToCtFont(this FontInfo fontInfo)
        {
            float fontSize = fontInfo.FontSize.ToPixelFromPoint(FontConvertResolution);
            CTFont font = new CTFont(fontInfo.FontName, (int)Math.Truncate(fontSize));
            if (fontInfo.IsItalic)
            {
                CTFont updatedFont = font.WithSymbolicTraits(fontSize, CTFontSymbolicTraits.Italic, CTFontSymbolicTraits.Italic);
                if (updatedFont != null)
                {
                    font = updatedFont;
                }
            }
            if (fontInfo.IsBold)
            {
                CTFont updatedFont = font.WithSymbolicTraits(fontSize, CTFontSymbolicTraits.Bold, CTFontSymbolicTraits.Bold);
                if (updatedFont != null)
                {
                    font = updatedFont;
                }
            }
            return font;
        }

        /// <summary>
        /// The new font keeps ctFont's family but takes its size from the text object's layout
        /// height in inches, converted to scaled pixels; ctFont's own size is not used.
        /// </summary>
        public static CTFont GetCTFontForEmpty(this CTFont ctFont, ITextObject obj)
        {
            float nsFontSize = obj.Layout.Size.Height.ToScaledPixelFromInches(FontConvertResolution);
            return new CTFont(ctFont.FamilyName, nsFontSize);
        }

        /// <summary>
        /// Reverses ToCtFont by converting the NSFont's pixel size back to points. Bold and italic
        /// are read from the descriptor's symbolic traits, and a null font yields a default
        /// FontInfo.
        /// </summary>
        public static FontInfo ToFontInfo(this NSFont font, IDYMOBrush color)
        {
            if (font == null)
            {
                return new FontInfo();
            }
            FontInfo info = new FontInfo(font.FamilyName, ((float)font.PointSize).ToPointFromPixel(FontConvertResolution), color);
            info.IsBold = font.FontDescriptor.SymbolicTraits.HasFlag(NSFontSymbolicTraits.BoldTrait);
            info.IsItalic = font.FontDescriptor.SymbolicTraits.HasFlag(NSFontSymbolicTraits.ItalicTrait);

            if (!IFontProvider.FontFamilies.ContainsKey(info.FontName))
            {
                // Passing true selects the current-culture branch, so the keyboard input source is
                // ignored here.
                return GetDefaultFontInfoForInputLanguage(info, true);
            }

            return info;
        }

        public static NSImage ToImage(this TextSpan txtSpan)
        {
            // Works on a clone so that converting FontSize to pixels below leaves the span's own
            // FontInformation unchanged.
            FontInfo txtSpanFontInfo = txtSpan.FontInformation.Clone() as FontInfo;
            DYMOSize resultImgSize = new DYMOSize();
            NSImage resultImg = null;

            float fontSize = txtSpanFontInfo.FontSize.ToPixelFromPoint(FontConvertResolution);
            txtSpanFontInfo.FontSize = fontSize;
            using (SKPaint paint = txtSpan.GetFontPaint(txtSpanFontInfo.FontSize, true))
            {
                SKRect textBounds = new SKRect();
                paint.MeasureTextExt(txtSpan.Text, ref textBounds);
                // Measured bounds of 100 by 20 give a 104 by 20 image; Convert.ToInt32 below
                // rounds fractional sizes to the nearest integer.
                resultImgSize = new DYMOSize(textBounds.Width + 4, textBounds.Height);
                SKRoundRect bounds = new SKRoundRect(textBounds, DEFAULT_X_RADIUS, DEFAULT_Y_RADIUS);
                SKBitmap bitmap = new SKBitmap(Convert.ToInt32(resultImgSize.Width), Convert.ToInt32(resultImgSize.Height), false);

                // This is the same SKPaint object, not a copy, so paint's colour also becomes
                // SKColor.Empty and the round rect is drawn fully transparent.
                SKPaint paintBackground = paint;
                paintBackground.Color = SKColor.Empty;
                SKCanvas canvas = new SKCanvas(bitmap);
                canvas.DrawRoundRect(bounds, paintBackground);
                DYMOFormattedText txt = new DYMOFormattedText(txtSpan.Text, txtSpanFontInfo, EHorizAlignment.Left, EVertAlignment.Left);
                // Overrides the Left alignment given to the constructor, so the text is centred
                // both ways within resultImgSize.
                txt.HorizontalAlignment = EHorizAlignment.Center;
                txt.VerticalAlignment = EVertAlignment.Center;
                IDrawingContext g = SkiaDrawingContextFactory.CreateDrawingContext(canvas, FontConvertResolution);

                g.DrawText(new TextDrawingParameters(txt, resultImgSize,
                                                     new DYMOSolidColorBrush(DYMOColor.DymoColor), new RoundRectParameter() { NeedsRounding = true, RadiusX = DEFAULT_X_RADIUS, RadiusY = DEFAULT_Y_RADIUS }));
                resultImg = bitmap.ToNSImage();
                // The image is named after the span's text.
                resultImg.Name = txtSpan.Text;
            }

            return resultImg;
        }

        public static NSTextAlignment ToNSAlignment(this EHorizAlignment alignment)
        {
            // Any value other than Center, Left or Right maps to Natural.
            NSTextAlignment nsAlignment = NSTextAlignment.Natural;
            switch (alignment)
            {
                case EHorizAlignment.Center:
                    nsAlignment = NSTextAlignment.Center;
                    break;
                case EHorizAlignment.Left:
                    nsAlignment = NSTextAlignment.Left;
                    break;
                case EHorizAlignment.Right:
                    nsAlignment = NSTextAlignment.Right;
                    break;
            }
            return nsAlignment;
        }

        /// <summary>
        /// Returns the caller's instance unchanged when there is no input context or the family
        /// already matches; otherwise it renames a clone, so the argument is never mutated.
        /// </summary>
        public static FontInfo GetDefaultFontInfoForInputLanguage(FontInfo fontInfo, bool byCurrentCulture = false)
        {
            if (NSTextInputContext.CurrentInputContext == null)
            {
                return fontInfo;
            }

            string langStr = NSTextInputContext.CurrentInputContext.SelectedKeyboardInputSource;
            CultureInfo currentCulture = CultureInfo.DefaultThreadCurrentCulture;
            if (byCurrentCulture == false)
            {
                // If the input source identifier already contains the culture's native name,
                // ignoring case, the font is left as is.
                if (langStr.ToLower().Contains(currentCulture.NativeName.ToLower()) == false)
                {
                    string lang = currentCulture.NativeName;
                    if (langStr.ToLower().Contains("keylayout."))
                    {
                        // For example "com.apple.keylayout.US" yields "US". The split is
                        // case-sensitive, unlike the lowercase test above it.
                        lang = langStr.Split("keylayout.", StringSplitOptions.None)[1];
                    }
                    else if (langStr.ToLower().Contains("inputmethod"))
                    {
                        lang = langStr.Split("inputmethod.", StringSplitOptions.None)[1];
                    }

                    if (lang.Contains("."))
                    {
                        // Keeps only the text before the first dot, so an identifier such as
                        // "com.apple.inputmethod.Foo.Bar" yields "Foo".
                        lang = lang.Split(".", StringSplitOptions.None)[0];
                    }

                    string fontFamilyName = IFontProvider.GetDefaultFontFamily(lang);
                    if (fontInfo.FontName != fontFamilyName)
                    {
                        fontInfo = fontInfo.Clone() as FontInfo;
                        fontInfo.FontName = fontFamilyName;
                    }
                }
            }
            else
            {
                // Uses the culture name, such as "en-US", rather than the native name or the
                // keyboard input source.
                string fontFamilyName = IFontProvider.GetDefaultFontFamily(currentCulture.Name);
                if (fontInfo.FontName != fontFamilyName)
                {
                    fontInfo = fontInfo.Clone() as FontInfo;
                    fontInfo.FontName = fontFamilyName;
                }
            }
            return fontInfo;
        }
    }
}
