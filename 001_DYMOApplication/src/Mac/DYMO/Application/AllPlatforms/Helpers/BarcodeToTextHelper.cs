using System;
using System.Linq;
using DYMO.LabelAPI;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.Application.AllPlatforms.Helpers
{
    /// <summary>
    /// Lets the barcode and QR data be edited as text: a data string becomes a text object (its
    /// fixed text, then a span for each mapped column) and back.
    /// </summary>
    public static class BarcodeToTextHelper
    {
        public static ITextObject CreateTextObjectFromDataString(DataString dataString)
        {
            var textObject = new TextObject();
            var formattedText = textObject.FormattedText;
            var font = formattedText.FirstLineTextSpans?.FirstSpan?.FontInformation;
            formattedText.SetString(dataString?.Text, font);
            foreach (var column in dataString?.MappedColumns ?? Enumerable.Empty<string>())
            {
                formattedText.AddTextSpanToLastLine(new DataMappingTextSpan(column, font?.Clone() as FontInfo, formattedText.FitMode));
            }
            return textObject;
        }

        /// <summary>
        /// The data string of edited text: the text of the plain spans (lines joined by new lines)
        /// and the columns of the data mapping spans, in order.
        /// </summary>
        public static DataString DataStringFromFormattedText(DYMOFormattedText formattedText)
        {
            var dataString = new DataString(string.Join(Environment.NewLine, formattedText.LineTextSpans.Select(
                line => string.Concat(line.TextSpans.Where(s => !(s is DataMappingTextSpan)).Select(s => s.Text)))));
            dataString.MappedColumns.AddRange(formattedText.AllTextSpans.OfType<DataMappingTextSpan>().Select(s => s.ColumnName));
            return dataString;
        }
    }
}
