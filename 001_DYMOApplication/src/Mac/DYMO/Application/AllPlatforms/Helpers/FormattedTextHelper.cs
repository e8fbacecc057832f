using System;
using System.Linq;
using DYMO.LabelAPI;

namespace DYMO.Application.AllPlatforms.Helpers
{
    /// <summary>
    /// Builds formatted text for the edit boxes, keeping the settings of the text it replaces.
    /// </summary>
    public static class FormattedTextHelper
    {
        /// <summary>
        /// New formatted text without lines, with the alignment, direction and fit mode of
        /// <paramref name="oldFormattedText"/> (defaults when it is null).
        /// </summary>
        public static DYMOFormattedText CreateNew(DYMOFormattedText oldFormattedText)
        {
            var formattedText = new DYMOFormattedText();
            if (oldFormattedText != null)
            {
                formattedText.HorizontalAlignment = oldFormattedText.HorizontalAlignment;
                formattedText.VerticalAlignment = oldFormattedText.VerticalAlignment;
                formattedText.IsVertical = oldFormattedText.IsVertical;
                formattedText.FitMode = oldFormattedText.FitMode;
                formattedText.DisableAutoFitCalculations = oldFormattedText.DisableAutoFitCalculations;
            }
            return formattedText;
        }

        /// <summary>
        /// Formatted text of one empty span in <paramref name="fontInfo"/>, with the settings of
        /// <paramref name="oldFormattedText"/>.
        /// </summary>
        public static DYMOFormattedText CreateEmptyFormattedText(DYMOFormattedText oldFormattedText, FontInfo fontInfo)
        {
            var formattedText = CreateNew(oldFormattedText);
            formattedText.AddTextSpanToLastLine(new TextSpan(string.Empty, fontInfo?.Clone() as FontInfo, formattedText.FitMode));
            return formattedText;
        }

        /// <summary>
        /// Puts a span for a data column at <paramref name="position"/>, splitting the span there;
        /// the column span takes the font of the span it is put into (or before).
        /// </summary>
        public static void AddAddressColumnMapping(this DYMOFormattedText formattedText, string columnName, DYMOPosition position)
        {
            if (formattedText.LineTextSpans.Count == 0)
            {
                formattedText.AddAutoAddressColumnMapping(columnName);
                return;
            }

            var spans = formattedText.LineTextSpans[position.LineIndex].TextSpans;
            int index = position.SpanIndex;
            TextSpan fontSource = spans.Count > 0 ? spans[Math.Min(index, spans.Count - 1)] : formattedText.AllTextSpans.FirstOrDefault();
            var mapping = new DataMappingTextSpan(columnName, fontSource?.FontInformation?.Clone() as FontInfo, formattedText.FitMode);

            if (index < spans.Count && position.Offset > 0 && position.Offset < spans[index].Text.Length)
            {
                var span = spans[index];
                var tail = new TextSpan(span.Text.Substring(position.Offset), span.FontInformation?.Clone() as FontInfo, span.FitMode);
                span.Text = span.Text.Substring(0, position.Offset);
                spans.Insert(index + 1, mapping);
                spans.Insert(index + 2, tail);
                return;
            }

            if (index < spans.Count && position.Offset > 0)
            {
                index++;
            }
            spans.Insert(index, mapping);
        }
    }
}
