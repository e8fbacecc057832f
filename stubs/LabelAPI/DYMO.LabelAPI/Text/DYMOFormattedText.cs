// Stand-in for the label engine's formatted text (see stubs/README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using DYMO.LabelAPI.Interfaces;

namespace DYMO.LabelAPI
{
    /// <summary>
    /// Text of a text object: lines of spans, alignment, fit mode and orientation.
    /// Changes of spans and of the text's own settings raise FormattedTextChanged.
    /// </summary>
    public class DYMOFormattedText : ICloneable
    {
        private const float MIN_FONT_SIZE = 4;
        private const float MAX_FONT_SIZE = 400;

        private EHorizAlignment _horizontalAlignment;
        private EVertAlignment _verticalAlignment = EVertAlignment.Middle;
        private bool _isVertical;
        private ETextFitMode _fitMode;

        public event EventHandler<DYMOFormattedTextChangedEventArgs> FormattedTextChanged;

        public DYMOFormattedText() { }

        public DYMOFormattedText(string text, FontInfo fontInfo, EHorizAlignment horizontalAlignment, EVertAlignment verticalAlignment)
        {
            _horizontalAlignment = horizontalAlignment;
            _verticalAlignment = verticalAlignment;
            SetString(text, fontInfo);
        }

        #region Lines and spans

        public List<LineTextSpan> LineTextSpans { get; } = new List<LineTextSpan>();

        public LineTextSpan FirstLineTextSpans => LineTextSpans.FirstOrDefault();

        public LineTextSpan LastLineTextSpans => LineTextSpans.LastOrDefault();

        /// <summary>All spans of all lines, in order.</summary>
        public List<TextSpan> AllTextSpans => LineTextSpans.SelectMany(l => l.TextSpans).ToList();

        /// <summary>Replaces the text with one span per line in the given font (null: the first span's font).</summary>
        public void SetString(string text, FontInfo fontInfo = null)
        {
            fontInfo ??= FirstLineTextSpans?.FirstSpan?.FontInformation ?? new FontInfo();
            LineTextSpans.Clear();
            foreach (var line in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n'))
                LineTextSpans.Add(new LineTextSpan(new[] { Hook(new TextSpan(line, fontInfo.Clone() as FontInfo, _fitMode)) }));
            Raise(ETextSpanChange.ETextSpanChangeChangeText);
        }

        /// <summary>The earlier name of SetString, kept for the SDK label (003) that calls it.</summary>
        public void SetText(string text, FontInfo fontInfo) => SetString(text, fontInfo);

        public void AddLine(LineTextSpan line)
        {
            line.TextSpans.ForEach(s => Hook(s));
            LineTextSpans.Add(line);
            Raise(ETextSpanChange.ETextSpanChangeChangeText);
        }

        public void AddTextSpanToLastLine(TextSpan span)
        {
            if (LineTextSpans.Count == 0)
                LineTextSpans.Add(new LineTextSpan());
            LastLineTextSpans.TextSpans.Add(Hook(span));
            Raise(ETextSpanChange.ETextSpanChangeChangeText);
        }

        /// <summary>Adds a span for the given data column on a new line, or on the last line while it holds no text.</summary>
        public void AddAutoAddressColumnMapping(string columnName)
        {
            var font = AllTextSpans.FirstOrDefault()?.FontInformation.Clone() as FontInfo ?? new FontInfo();
            var line = LineTextSpans.Count > 0 && LastLineTextSpans.ToString().Length == 0 ? LastLineTextSpans : new LineTextSpan();
            line.TextSpans.Add(Hook(new DataMappingTextSpan(columnName, font, _fitMode)));
            if (line != LastLineTextSpans)
                LineTextSpans.Add(line);
            Raise(ETextSpanChange.ETextSpanChangeChangeText);
        }

        public void RemoveSpan(TextSpan span)
        {
            foreach (var line in LineTextSpans)
            {
                if (line.TextSpans.Remove(span))
                {
                    span.TextSpanChanged -= OnSpanChanged;
                    Raise(ETextSpanChange.ETextSpanChangeChangeText);
                    return;
                }
            }
        }

        #endregion

        #region Settings

        public EHorizAlignment HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => Set(ref _horizontalAlignment, value, ETextSpanChange.ETextSpanChangeChangeHAlignment);
        }

        public EVertAlignment VerticalAlignment
        {
            get => _verticalAlignment;
            set => Set(ref _verticalAlignment, value, ETextSpanChange.ETextSpanChangeChangeVAlignment);
        }

        public bool IsVertical
        {
            get => _isVertical;
            set => Set(ref _isVertical, value, ETextSpanChange.ETextSpanChangeChangeVertical);
        }

        public ETextFitMode FitMode
        {
            get => _fitMode;
            set
            {
                AllTextSpans.ForEach(s => s.FitMode = value);
                Set(ref _fitMode, value, ETextSpanChange.ETextSpanChangeChangeFitMode);
            }
        }

        /// <summary>While true, UpdateAutoFitFontSize leaves the font sizes alone.</summary>
        public bool DisableAutoFitCalculations { get; set; }

        #endregion

        #region Fonts

        /// <summary>Copies the part of the font named by the change (or the whole font) to every span.</summary>
        public void ChangeAllFonts(FontInfo fontInfo, TextSpanChangedEventArgs change) => UpdateAllFontsProperty(fontInfo, change?.Change ?? ETextSpanChange.ETextSpanChangeNone);

        public void UpdateAllFontsProperty(FontInfo fontInfo, ETextSpanChange change)
        {
            bool all = change == ETextSpanChange.ETextSpanChangeNone;
            foreach (var font in AllTextSpans.Select(s => s.FontInformation))
            {
                if (all || change.HasFlag(ETextSpanChange.ETextSpanChangeChangeFontName)) font.FontName = fontInfo.FontName;
                if (all || change.HasFlag(ETextSpanChange.ETextSpanChangeChangeFontSize)) font.FontSize = fontInfo.FontSize;
                if (all || change.HasFlag(ETextSpanChange.ETextSpanChangeChangeFontStyle)) font.FontStyle = fontInfo.FontStyle;
                if (all || change.HasFlag(ETextSpanChange.ETextSpanChangeChangeFG)) font.FontBrush = fontInfo.FontBrush?.Clone();
            }
        }

        /// <summary>
        /// In a fitting mode, sets every span's font size so the text fills the given size (inches):
        /// the lines share the height and the longest line takes the width. Character widths are
        /// estimated (0.6 em), since the engine measures no real glyphs.
        /// </summary>
        public void UpdateAutoFitFontSize(DYMOSize size)
        {
            if (DisableAutoFitCalculations || _fitMode == ETextFitMode.None || LineTextSpans.Count == 0 || size == null)
                return;
            float width = _isVertical ? size.Height : size.Width;
            float height = _isVertical ? size.Width : size.Height;
            int longest = Math.Max(1, LineTextSpans.Max(l => l.ToString().Length));
            float byHeight = height * 72f / (LineTextSpans.Count * 1.2f);
            float byWidth = width * 72f / (longest * 0.6f);
            float fit = Math.Clamp(Math.Min(byHeight, byWidth), MIN_FONT_SIZE, MAX_FONT_SIZE);
            foreach (var font in AllTextSpans.Select(s => s.FontInformation))
            {
                if (_fitMode == ETextFitMode.AlwaysFit || font.FontSize > fit)
                    font.FontSize = fit;
            }
        }

        #endregion

        #region Events

        private TextSpan Hook(TextSpan span)
        {
            span.TextSpanChanged -= OnSpanChanged;
            span.TextSpanChanged += OnSpanChanged;
            return span;
        }

        private void OnSpanChanged(object sender, TextSpanChangedEventArgs e) => FormattedTextChanged?.Invoke(this, new DYMOFormattedTextChangedEventArgs(e));

        private void Set<T>(ref T field, T value, ETextSpanChange change)
        {
            if (Equals(field, value))
                return;
            field = value;
            Raise(change);
        }

        private void Raise(ETextSpanChange change) => FormattedTextChanged?.Invoke(this, new DYMOFormattedTextChangedEventArgs(new TextSpanChangedEventArgs(change)));

        #endregion

        public object Clone()
        {
            var clone = new DYMOFormattedText
            {
                _horizontalAlignment = _horizontalAlignment,
                _verticalAlignment = _verticalAlignment,
                _isVertical = _isVertical,
                _fitMode = _fitMode,
                DisableAutoFitCalculations = DisableAutoFitCalculations,
            };
            foreach (var line in LineTextSpans)
            {
                var copy = (LineTextSpan)line.Clone();
                copy.TextSpans.ForEach(s => clone.Hook(s));
                clone.LineTextSpans.Add(copy);
            }
            return clone;
        }

        public override bool Equals(object obj) => obj is DYMOFormattedText f && f._horizontalAlignment == _horizontalAlignment
            && f._verticalAlignment == _verticalAlignment && f._isVertical == _isVertical && f._fitMode == _fitMode
            && f.LineTextSpans.SequenceEqual(LineTextSpans);
        public override int GetHashCode() => ToString().GetHashCode();

        /// <summary>The text, lines separated by new lines.</summary>
        public override string ToString() => string.Join(Environment.NewLine, LineTextSpans.Select(l => l.ToString()));
    }
}
