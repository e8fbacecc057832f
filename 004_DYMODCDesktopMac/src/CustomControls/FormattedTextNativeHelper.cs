/*
 * Converts label formatted text between the label model and AppKit attributed strings for editing
 * on the Mac. ToMutableAttributedString walks each line's spans into one attributed string,
 * joining lines with Environment.NewLine and optionally turning fixed spans into image
 * attachments. ToFormattedText walks the edited string back into lines and spans, turning
 * attachment characters back into fixed or data-mapping spans. ConvertLocation and GetPosition
 * translate caret indexes between the two forms. The model counts a fixed span by its text length,
 * the attributed string counts it as one attachment character, and both count each line break as
 * one position.
 */
using AppKit;
using CoreGraphics;
using CoreText;
using DYMO.Application.AllPlatforms.Helpers;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Colors;
using DYMO.LabelAPI.Interfaces;
using Foundation;
using System;
using System.Linq;
using System.Text;

namespace DYMO.DCDesktop.Mac.CustomControls
{
    public static class FormattedTextNativeHelper
    {
        /// <summary>
        /// Builds the string line by line and span by span, adding a break after the last span of
        /// every line except the last, so lines 'ab' and 'c' become 'ab' + NewLine + 'c'. With
        /// fixedSpanAsImage set, each fixed span becomes a single attachment character whose cell
        /// keeps the span text. A data-mapping span's cell also keeps its column name, and
        /// ToFormattedText reads both back.
        /// </summary>
        public static NSMutableAttributedString ToMutableAttributedString(this DYMOFormattedText formattedText, bool fixedSpanAsImage = false)
        {
            var result = new NSMutableAttributedString();
            // One-based counters, so 'lineIndex < Count' is true for every line except the last
            // one.
            var lineIndex = 1;
            foreach (var lineTextSpan in formattedText.LineTextSpans)
            {
                var textSpanIndex = 1;
                var textSpanCount = lineTextSpan.TextSpans.Count;
                foreach (var textSpan in lineTextSpan.TextSpans)
                {
                    var textSpanAttributes = CreateStringAttributes(textSpan.FontInformation);
                    var spanText = textSpan.Text;
                    if (fixedSpanAsImage && textSpan is FixedTextSpan)
                    {
                        // The picture is drawn from a clone set to font size 12, so the inline
                        // image has that size whatever the span's own font size is.
                        var fixedSpanAsImageFI = textSpan.Clone() as TextSpan;
                        fixedSpanAsImageFI.FontInformation.FontSize = 12;
                        var spanImage = fixedSpanAsImageFI.ToImage();
                        NSTextAttachmentCell attachementCell;
                        // Checked inside the fixed-span branch: a data-mapping span gets the cell
                        // type that carries the column name, which GetTextSpanByAttachment turns
                        // back into a DataMappingTextSpan.
                        if (textSpan is DataMappingTextSpan mapping)
                        {
                            attachementCell = new NSMappingTextAttachementCell(spanText, mapping.ColumnName);
                        }
                        else
                        {
                            attachementCell = new NSTextAttachmentCell(spanText);
                        }
                        attachementCell.Image = spanImage;
                        var attrStringValueWithImage = NSAttributedString.FromAttachment(new NSTextAttachment { AttachmentCell = attachementCell });
                        result.Append(attrStringValueWithImage);
                        // An attachment run can't hold the line break, so the break is appended as
                        // its own run with the span's attributes.
                        if (textSpanIndex == textSpanCount && lineIndex < formattedText.LineTextSpans.Count)
                        {
                            result.Append(new NSAttributedString(Environment.NewLine, textSpanAttributes));
                        }
                        textSpanIndex++;
                    }
                    else
                    {
                        // Plain spans take the break inside their own run, so the newline
                        // character keeps the span's font.
                        if (textSpanIndex == textSpanCount && lineIndex < formattedText.LineTextSpans.Count)
                        {
                            spanText += Environment.NewLine;
                        }
                        result.Append(new NSAttributedString(spanText, textSpanAttributes));
                        textSpanIndex++;
                    }

                }

                lineIndex++;
            }
            return result;
        }

        /// <summary>
        /// Maps a FontInfo to CoreText attributes: the converted font, the brush colour as
        /// foreground, kerning set to 0 and, for underlined fonts, a single underline in the same
        /// colour.
        /// </summary>
        public static CTStringAttributes CreateStringAttributes(this FontInfo fontInfo)
        {
            var ctFont = fontInfo.ToCtFont();
            var textSpanAttributes = new CTStringAttributes
            {
                ForegroundColorFromContext = true,
                Font = ctFont,
                KerningAdjustment = 0.0f,
                ForegroundColor = fontInfo.FontBrush.ToCGColor()
            };
            if (fontInfo.IsUnderline)
            {
                textSpanAttributes.UnderlineStyle = CTUnderlineStyle.Single;
                textSpanAttributes.UnderlineColor = fontInfo.FontBrush.ToCGColor();
            }

            return textSpanAttributes;
        }



        /// <summary>
        /// Returns the converted char index based on the represented attachements inside the text.
        /// </summary>
        /// <param name="formattedText"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public static int ConvertLocation(this DYMOFormattedText formattedText, int location)
        {
            if (location == 0)
            {
                return 0;
            }
            // convertedIndex tracks the attributed-string position and locationIndex the
            // plain-text position, both at the start of the current span.
            var convertedIndex = 0;
            var locationIndex = 0;
            var lineSpanIndex = 1;
            foreach (var lineTextSpan in formattedText.LineTextSpans)
            {
                var textSpanIndex = 1;
                var textSpanCount = lineTextSpan.TextSpans.Count;
                foreach (var textSpan in lineTextSpan.TextSpans)
                {
                    if (textSpan is FixedTextSpan)
                    {
                        // Any index inside a fixed span maps to the attachment's single position,
                        // so a caret within the span lands before the attachment.
                        if (location >= locationIndex && location < (locationIndex + textSpan.Text.Length))
                        {
                            return convertedIndex; //return index for attachemnt
                        }
                        locationIndex = locationIndex + textSpan.Text.Length;
                        convertedIndex++;
                    }
                    else
                    {
                        if (location >= locationIndex && location < (locationIndex + textSpan.Text.Length))
                        {
                            // Same location also for linebreaks
                            return convertedIndex + (location - locationIndex);
                        }
                        locationIndex = locationIndex + textSpan.Text.Length;
                        convertedIndex += textSpan.Text.Length;
                    }

                    // Runs only after the last span of a line that isn't the final line, where the
                    // break takes one position in both forms.
                    if (textSpanIndex == textSpanCount && lineSpanIndex < formattedText.LineTextSpans.Count)
                    {

                        if (location == locationIndex)
                        {
                            return convertedIndex; // Linebreak            
                        }
                        locationIndex = locationIndex + 1;
                        convertedIndex++;
                    }
                    textSpanIndex++;
                }

                lineSpanIndex++;
            }
            // Indexes past the end return the total converted length.
            return convertedIndex;
        }


        public static DYMOPosition GetPosition(this DYMOFormattedText formattedText, int location)
        {
            var locationIndex = 0;
            var lineSpanIndex = 1;
            foreach (var lineTextSpan in formattedText.LineTextSpans)
            {
                var textSpanIndex = 1;
                var textSpanCount = lineTextSpan.TextSpans.Count;
                foreach (var textSpan in lineTextSpan.TextSpans)
                {
                    if (textSpan is FixedTextSpan)
                    {
                        // Only the attachment's own index matches; a fixed span has no inner
                        // offsets here.
                        if (location == locationIndex)
                        {
                            return new DYMOPosition(lineSpanIndex - 1, textSpanIndex - 1, 0); //return index for attachemnt at position zero
                        }
                        locationIndex += 1;
                    }
                    else
                    {
                        if (location >= locationIndex && location < (locationIndex + textSpan.Text.Length))
                        {
                            return new DYMOPosition(lineSpanIndex - 1, textSpanIndex - 1, (location - locationIndex));
                        }
                        locationIndex += textSpan.Text.Length;
                    }

                    if (textSpanIndex == textSpanCount && lineSpanIndex < formattedText.LineTextSpans.Count)
                    {
                        if (location == locationIndex)
                        {
                            return new DYMOPosition(lineSpanIndex - 1, textSpanIndex, 0); // Linebreak            
                        }
                        locationIndex++;
                    }
                    textSpanIndex++;
                }

                lineSpanIndex++;
            }
            // An index beyond the text places the caret after the last span of the last line.
            return new DYMOPosition(formattedText.LineTextSpans.Count - 1, formattedText.LastLineTextSpans.TextSpans.Count, 0); // Linebreak            
        }


        /// <summary>
        /// Rebuilds a DYMOFormattedText from the edited attributed string by reading characters one
        /// by one into a buffer. Whenever the index leaves the current attribute run, the buffer is
        /// flushed as a span with that run's font and the next run's attributes are fetched, so
        /// each span has one font. '\n' closes the current line, '\r' is dropped, and U+FFFC with
        /// an attachment becomes a fixed or data-mapping span.
        /// </summary>
        public static DYMOFormattedText ToFormattedText(this NSMutableAttributedString mutableAttributedString, IDYMOBrush foreColor, DYMOFormattedText oldFormattedText)
        {
            var spanText = mutableAttributedString.MutableString.ToString();
            var baseTextSpanFontInfo = oldFormattedText?.AllTextSpans.FirstOrDefault()?.FontInformation;
            // Null or empty text yields an empty formatted text built from the old one and its
            // first span's font.
            if (string.IsNullOrEmpty(spanText))
            {
                return FormattedTextHelper.CreateEmptyFormattedText(oldFormattedText, baseTextSpanFontInfo);
            }
            // ATTENTION: Make a clone first, since this FormttedText will be exchanged.
            var formattedText = FormattedTextHelper.CreateNew(oldFormattedText);
            var textBuffer = new StringBuilder();

            //Assing the old attributes, since at least the font size can could be changed NSFontPanel
            var currentAttributes = mutableAttributedString.GetAppKitAttributes(0, out NSRange range);
            var spanFont = currentAttributes.GetSpanFont(baseTextSpanFontInfo, foreColor);
            var oldFitMode = oldFormattedText.FitMode;
            //new line
            var currentLineSpan = new LineTextSpan();
            // Index of the character being read, compared with the current run's end. Example:
            // runs [0,3) and [3,5) give range 0/3, so at index 3 the test 3 > 2 flushes the first
            // three characters and reads the second run.
            var currentTextBufferIndex = 0;
            foreach (var ch in spanText)
            {
                if (currentTextBufferIndex > range.Location + range.Length - 1)
                {
                    if (textBuffer.Length > 0)
                    {
                        currentLineSpan.AppendTextSpan(textBuffer, spanFont, oldFitMode);
                    }
                    currentAttributes = mutableAttributedString.GetAppKitAttributes(currentTextBufferIndex, out range);
                    spanFont = currentAttributes.GetSpanFont(baseTextSpanFontInfo, foreColor);
                }
                switch (ch)
                {
                    // The carriage return adds nothing to the buffer, but the index still advances
                    // so it stays aligned with the attribute runs.
                    case '\r':
                        currentTextBufferIndex++;
                        continue;
                    case '\n':
                        // The line is closed even when the buffer is empty, so an empty line still
                        // holds one empty text span.
                        currentLineSpan.AppendTextSpan(textBuffer, spanFont, oldFitMode);
                        formattedText.LineTextSpans.Add(currentLineSpan);
                        currentLineSpan = new LineTextSpan();
                        break;
                    // U+FFFC is the object replacement character AppKit uses for attachments. Text
                    // before it is flushed first so spans keep their order, and without an
                    // attachment attribute the character is kept as ordinary text.
                    case char c when c == '\uFFFC':
                        var attachment = currentAttributes.Attachment;
                        if (attachment != null)
                        {
                            if (textBuffer.Length > 0)
                            {
                                currentLineSpan.AppendTextSpan(textBuffer, spanFont, oldFitMode);
                            }
                            currentLineSpan.TextSpans.Add(GetTextSpanByAttachment(attachment, spanFont, oldFitMode));
                        }
                        else
                        {
                            textBuffer.Append(ch);
                        }
                        break;
                    default:
                        textBuffer.Append(ch);
                        break;
                }
                currentTextBufferIndex++;
            }
            // Flushes any text after the last break or attachment.
            if (textBuffer.Length > 0)
            {
                currentLineSpan.AppendTextSpan(textBuffer, spanFont, oldFitMode);
            }
            // The final line is always added, even when it ends up with no spans, for example
            // after a trailing attachment.
            formattedText.LineTextSpans.Add(currentLineSpan);
            return formattedText;
        }

        /// <summary>
        /// Adds the buffered characters as one span and empties the buffer so the next span starts
        /// fresh.
        /// </summary>
        private static void AppendTextSpan(this LineTextSpan currentLineSpan, StringBuilder buffer, FontInfo fontInfo, ETextFitMode fitMode)
        {
            currentLineSpan.TextSpans.Add(new TextSpan(buffer.ToString(), fontInfo, fitMode));
            buffer.Clear();
        }

        /// <summary>
        /// Converts the run's NSFont with foreColor. When the old text had a first span, that
        /// span's underline, bold, italic, font name and size replace the converted values, so
        /// every run gets that styling. Without one, the underline comes from the run's underline
        /// style.
        /// </summary>
        private static FontInfo GetSpanFont(this NSStringAttributes currentAttributes, FontInfo baseTextSpanFontInfo, IDYMOBrush foreColor)
        {

            var spanFont = currentAttributes.Font.ToFontInfo(foreColor);

            if (baseTextSpanFontInfo != null)
            {
                spanFont.IsUnderline = baseTextSpanFontInfo.IsUnderline;
                spanFont.IsBold = baseTextSpanFontInfo.IsBold;
                spanFont.IsItalic = baseTextSpanFontInfo.IsItalic;

                spanFont.FontName = baseTextSpanFontInfo.FontName;
                spanFont.FontSize = baseTextSpanFontInfo.FontSize;
            }
            else
            {
                spanFont.IsUnderline = (currentAttributes.UnderlineStyle ?? 0) != 0;
            }
            return spanFont;
        }

        /// <summary>
        /// Reverses the cells made by ToMutableAttributedString: a mapping cell gives a
        /// DataMappingTextSpan for its column name, and any other cell gives a FixedTextSpan with
        /// the cell's string value.
        /// </summary>
        private static TextSpan GetTextSpanByAttachment(NSTextAttachment attachment, FontInfo fontInfo, ETextFitMode fitMode)
        {
            if (attachment.AttachmentCell is NSMappingTextAttachementCell cell)
            {
                return new DataMappingTextSpan(cell.ColumnName, fontInfo, fitMode);
            }
            return new FixedTextSpan(attachment.AttachmentCell.StringValue, fontInfo, fitMode);
        }
    }
}
