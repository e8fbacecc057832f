// Stand-in for the label engine's line of text spans (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DYMO.LabelAPI
{
    /// <summary>One line of a formatted text: its spans in order.</summary>
    public class LineTextSpan : ICloneable
    {
        public List<TextSpan> TextSpans { get; } = new List<TextSpan>();

        public LineTextSpan() { }

        public LineTextSpan(ETextFitMode fitMode)
        {
            FitMode = fitMode;
        }

        /// <summary>The fit mode of the formatted text the line belongs to.</summary>
        public ETextFitMode FitMode { get; }

        public LineTextSpan(IEnumerable<TextSpan> spans)
        {
            TextSpans.AddRange(spans);
        }

        public TextSpan FirstSpan => TextSpans.FirstOrDefault();

        public object Clone() => new LineTextSpan(TextSpans.Select(s => (TextSpan)s.Clone()));

        public override bool Equals(object obj) => obj is LineTextSpan l && l.TextSpans.SequenceEqual(TextSpans);
        public override int GetHashCode() => TextSpans.Count;
        public override string ToString() => string.Concat(TextSpans.Select(s => s.Text));
    }
}
